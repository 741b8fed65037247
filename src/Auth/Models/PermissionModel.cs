/*
 * Flat permission model filled by PermissionModelProfile with integer role and resource
 * identifiers plus seven boolean rights.
 */
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Authorization.Models;
using GallaTor.Domain.Entities;
using GallaTor.Domain.Models;

namespace Lordaren.InfraElevage.Auth.Models
{
    public class PermissionModel : PermissionModelKey, IModel
    {
        /// <summary>
        /// Plain integers taken from the entity's strong identifiers RolId and RessId, not the
        /// strong types themselves.
        /// </summary>
        public int RoleId { get; set; }
        public int RessourceId { get; set; }
        public bool Acces { get; set; }
        public bool Visualisation { get; set; }
        public bool Execution { get; set; }
        public bool Ajout { get; set; }
        public bool Modification { get; set; }
        public bool Suppression { get; set; }
        public bool Special { get; set; }
    }
}
