/*
 * Maps a Ressource entity to RessourceModel in one direction, and the model-to-entity path throws
 * NotSupportedException. Identifiers become plain integers: a null Id gives 0, and ApplicationId
 * is read through its AppId.
 */
using GallaTor.Mapping;
using GallaTor.Domain.Authorization;
using GallaTor.Domain.Authorization.StrongIds;
using Lordaren.Authentication.Entities;
using Lordaren.InfraElevage.Auth.Models;
using System;

namespace Lordaren.InfraElevage.Auth.Mappings
{
    public sealed class RessourceModelProfile : MappingProfile<
        RessourceModel,
        Ressource>
    {
        public RessourceModelProfile() : base(ProfileMode.MapBackOnly)
        {
        }

        protected override Ressource InternalMap(RessourceModel src)
        {
            throw new NotSupportedException();
        }

        protected override RessourceModel InternalMapBack(Ressource src)
        {
            var id = 0;

            if (src.Id != null)
            {
                id = src.Id.RessId;
            }

            // ApplicationId has no null check, so a resource must carry one to be mapped.
            return new RessourceModel()
            {
                Id = id,
                ApplicationId = src.ApplicationId.AppId,
                Code = src.Code,
                Libelle = src.Libelle
            };
        }
    }
}
