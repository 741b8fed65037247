/*
 * Turns a PermissionSet data model into a PermissionEntity for storage, and only in that
 * direction, since the profile runs in MapBackOnly mode and ProcessMap throws
 * NotSupportedException. The permission Id is unwrapped or set to 0, the role and resource
 * references are reduced to their integer ids, and the seven flags are copied unchanged.
 */
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.DataModels.Helpers;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Auth.Entities;

namespace Lordaren.InfraElevage.Auth.Mappings;

public sealed class PermissionEntityProfile : MappingProfile<PermissionEntity, PermissionSet>
{
    public PermissionEntityProfile() : base(ProfileMode.MapBackOnly) { }

    protected override PermissionSet ProcessMap(IMapper mapper, PermissionEntity src) => throw new NotSupportedException();

    /// <summary>
    /// RoleId and RessourceId are read with no null check, unlike Id, so the caller must provide
    /// both before mapping back.
    /// </summary>
    protected override PermissionEntity ProcessMapBack(IMapper mapper, PermissionSet src)
    {
        // Gestion de l'ID que l'on déclare sur base 0 s'il n'est pas initialisé
        int id;
        // Example: a new PermissionSet with no Id is stored with Id 0; one whose Id holds PermId
        // 12 keeps 12.
        if (src.Id != null)
        {
            id = src.Id.PermId;
        }
        else
        {
            id = 0;
        }

        // Mapping
        return new PermissionEntity
        {
            Id = id,
            RoleId = src.RoleId.RolId,
            RessourceId = src.RessourceId.RessId,
            Acces = src.Acces,
            Visualisation = src.Visualisation,
            Execution = src.Execution,
            Ajout = src.Ajout,
            Modification = src.Modification,
            Suppression = src.Suppression,
            Special = src.Special
        };
    }
}
