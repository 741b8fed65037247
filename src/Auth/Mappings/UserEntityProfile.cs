/*
 * Turns a User data model into a UserEntity for storage, and only in that direction, since the
 * profile runs in MapBackOnly mode and ProcessMap throws NotSupportedException. The Id is
 * unwrapped from UsrId or set to 0 when absent, and every other field, flags and the last request
 * time included, is copied with the same name and no change.
 */
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.DataModels.Helpers;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Auth.Entities;

namespace Lordaren.InfraElevage.Auth.Mappings;

public sealed class UserEntityProfile : MappingProfile<UserEntity, User>
{
    public UserEntityProfile() : base(ProfileMode.MapBackOnly) { }

    protected override User ProcessMap(IMapper mapper, UserEntity src) => throw new NotSupportedException();

    protected override UserEntity ProcessMapBack(IMapper mapper, User src)
    {
        // Gestion de l'ID que l'on déclare sur base 0 s'il n'est pas initialisé
        int id;
        // Example: a User with no Id is stored with Id 0, while one whose Id holds UsrId 42 keeps
        // 42.
        if (src.Id != null)
        {
            id = src.Id.UsrId;
        }
        else
        {
            id = 0;
        }

        // Mapping
        return new UserEntity
        {
            Id = id,
            IsAdministrator = src.IsAdministrator,
            AccountType = src.AccountType,
            Login = src.Login,
            Domaine = src.Domaine,
            NomCourt = src.NomCourt,
            Nom = src.Nom,
            Prenom = src.Prenom,
            CdOrganisme = src.CdOrganisme,
            AllowedOrganismes = src.AllowedOrganismes,
            Courriel = src.Courriel,
            IdentifiantOctagri = src.IdentifiantOctagri,
            Active = src.Active,
            LastAuthRequest = src.LastAuthRequest
        };
    }
}
