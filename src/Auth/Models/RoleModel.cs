/*
 * Role model filled by RoleModelProfile. ApplicationId holds the AppId integer unwrapped from the
 * entity, next to the role's code and description.
 */
using GallaTor.Domain.Authorization;
using GallaTor.Domain.Authorization.Models;
using GallaTor.Domain.Entities;
using GallaTor.Domain.Models;
using System;

namespace Lordaren.InfraElevage.Auth.Models
{
    public class RoleModel : RoleModelKey, IModel
    {
        public int ApplicationId { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
