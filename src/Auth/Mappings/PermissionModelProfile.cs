/*
 * Flattens a Permission entity into PermissionModel for the entity-to-model direction only, and
 * the reverse throws. Each strong identifier is unwrapped to its integer, and the seven access
 * flags are copied unchanged.
 */
using GallaTor.Mapping;
using GallaTor.Domain.Authorization;
using GallaTor.Domain.Authorization.StrongIds;
using Lordaren.Authentication.Entities;
using Lordaren.InfraElevage.Auth.Models;
using System;

namespace Lordaren.InfraElevage.Auth.Mappings
{
    public sealed class PermissionModelProfile : MappingProfile<
        PermissionModel,
        Permission>
    {
        public PermissionModelProfile() : base(ProfileMode.MapBackOnly)
        {
        }

        protected override Permission InternalMap(PermissionModel src)
        {
            throw new NotSupportedException();
        }

        protected override PermissionModel InternalMapBack(Permission src)
        {
            // Stays 0 when the permission's Id is null, so the model then carries Id 0.
            var id = 0;

            if (src.Id != null)
            {
                id = src.Id.PermId;
            }

            // RoleId and RessourceId are read without a null check, unlike Id, so both must be set
            // on the entity before mapping.
            return new PermissionModel()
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
}
