/*
 * Produces a UserModel from a User entity in the map-back direction alone, and the forward map
 * throws NotSupportedException. The strong user Id becomes an int, or 0 when it is null. Every
 * other field, including the string AllowedOrganismes and the nullable LastAuthRequest timestamp,
 * is copied with no conversion.
 */
using GallaTor.Mapping;
using GallaTor.Domain.Authorization;
using GallaTor.Domain.Authorization.StrongIds;
using Lordaren.Authentication.Entities;
using Lordaren.InfraElevage.Auth.Models;
using System;

namespace Lordaren.InfraElevage.Auth.Mappings
{
    public sealed class UserModelProfile : MappingProfile<
        UserModel,
        User>
    {
        public UserModelProfile() : base(ProfileMode.MapBackOnly)
        {
        }

        protected override User InternalMap(UserModel src)
        {
            throw new NotSupportedException();
        }

        protected override UserModel InternalMapBack(User src)
        {
            // Kept at 0 if the user's Id is null. For example, a User with no Id yields a
            // UserModel with Id 0.
            var id = 0;

            if (src.Id != null)
            {
                id = src.Id.UsrId;
            }

            // Copies field by field, so a property added to User or UserModel must also be listed
            // here, or it stays at its default.
            return new UserModel()
            {
                Id = id,
                IsAdministrator = src.IsAdministrator,
                AccountType = src.AccountType,
                Active = src.Active,
                Login = src.Login,
                Domaine = src.Domaine,
                NomCourt = src.NomCourt,
                Nom = src.Nom,
                Prenom = src.Prenom,
                CdOrganisme = src.CdOrganisme,
                AllowedOrganismes = src.AllowedOrganismes,
                Courriel = src.Courriel,
                IdentifiantOctagri = src.IdentifiantOctagri,
                LastAuthRequest = src.LastAuthRequest
            };
        }
    }
}
