/*
 * Flat application model filled by ApplicationModelProfile with a name and code. Its Id is
 * inherited from ApplicationModelKey.
 */
using GallaTor.Domain.Authorization;
using GallaTor.Domain.Authorization.Models;
using GallaTor.Domain.Entities;
using GallaTor.Domain.Models;

namespace Lordaren.InfraElevage.Auth.Models
{
    public class ApplicationModel : ApplicationModelKey, IModel
    {
        public string Nom { get; set; }
        public string Code { get; set; }
    }
}
