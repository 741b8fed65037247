/*
 * Turns a Role data model into a RoleEntity for storage, and only in that direction: MapBackOnly
 * mode is set and ProcessMap throws NotSupportedException. The Id becomes 0 when absent, the
 * application reference is reduced to its AppId, and code and description are copied.
 */
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.DataModels.Helpers;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Auth.Entities;

namespace Lordaren.InfraElevage.Auth.Mappings;

public sealed class RoleEntityProfile : MappingProfile<RoleEntity, Role>
{
    public RoleEntityProfile() : base(ProfileMode.MapBackOnly) { }

    protected override Role ProcessMap(IMapper mapper, RoleEntity src) => throw new NotSupportedException();

    /// <summary>
    /// ApplicationId gets no null check, unlike Id, so the Role must already carry it.
    /// </summary>
    protected override RoleEntity ProcessMapBack(IMapper mapper, Role src)
    {
        // Gestion de l'ID que l'on déclare sur base 0 s'il n'est pas initialisé
        int id;
        if (src.Id != null)
        {
            id = src.Id.RolId;
        }
        else
        {
            id = 0;
        }

        // Mapping
        return new RoleEntity
        {
            Id = id,
            ApplicationId = src.ApplicationId.AppId,
            Code = src.Code,
            Description = src.Description
        };
    }
}
