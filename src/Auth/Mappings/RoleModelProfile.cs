/*
 * Builds a RoleModel from a Role entity, the only direction this profile supports. Mapping back to
 * Role throws NotSupportedException.
 */
using GallaTor.Mapping;
using GallaTor.Domain.Authorization;
using GallaTor.Domain.Authorization.StrongIds;
using Lordaren.Authentication.Entities;
using Lordaren.InfraElevage.Auth.Models;
using System;

namespace Lordaren.InfraElevage.Auth.Mappings
{
    public sealed class RoleModelProfile : MappingProfile<
        RoleModel,
        Role>
    {
        public RoleModelProfile() : base(ProfileMode.MapBackOnly)
        {
        }

        protected override Role InternalMap(RoleModel src)
        {
            throw new NotSupportedException();
        }

        protected override RoleModel InternalMapBack(Role src)
        {
            // Defaults to 0 when the role has a null Id; otherwise the integer RolId inside the
            // strong Id is used.
            var id = 0;

            if (src.Id != null)
            {
                id = src.Id.RolId;
            }

            // ApplicationId must be non-null here, since its AppId is read unguarded.
            return new RoleModel()
            {
                Id = id,
                ApplicationId = src.ApplicationId.AppId,
                Code = src.Code,
                Description = src.Description
            };
        }
    }
}
