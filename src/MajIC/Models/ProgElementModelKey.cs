using GallaTor.Domain.Models;
using Lordaren.InfraElevage.MajIC.Entities;

namespace Lordaren.InfraElevage.MajIC.Models
{
    /// <summary>
    /// Modèle métier pour la clé primaire ou unique des associations entre les éléments et les programmes
    /// </summary>
    public class ProgElementModelKey : IModelKey
    {
        /// <summary>
        /// null! only quiets the compiler; this must be set before use, because it is half of the
        /// composite key.
        /// </summary>
        public string ProgrammeId { get; set; } = null!;

        public int ElementId { get; set; }
    }
}
