/*
 * User model filled field by field by UserModelProfile with account flags, names, CdOrganisme,
 * AllowedOrganismes and contact details. The Id is inherited from UserModelKey.
 */
using GallaTor.Domain.Authorization;
using GallaTor.Domain.Authorization.Models;
using GallaTor.Domain.Entities;
using GallaTor.Domain.Models;
using System;

namespace Lordaren.InfraElevage.Auth.Models
{
    public class UserModel : UserModelKey, IModel
    {
        public bool IsAdministrator { get; set; }
        public string AccountType { get; set; }
        public bool Active { get; set; }
        public string Login { get; set; }
        public string Domaine { get; set; }
        public string NomCourt { get; set; }
        public string Nom { get; set; }
        public string Prenom { get; set; }
        public string CdOrganisme { get; set; }
        /// <summary>
        /// Held as one string and copied unchanged from the entity by the mapping profile.
        /// </summary>
        public string AllowedOrganismes { get; set; }
        public string Courriel { get; set; }
        public string IdentifiantOctagri { get; set; }
        /// <summary>
        /// Nullable, so a null on the entity passes straight through.
        /// </summary>
        public DateTimeOffset? LastAuthRequest { get; set; }
    }
}
