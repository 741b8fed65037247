using GallaTor.Domain.Models;

namespace Lordaren.InfraElevage.MajIC.Models
{
    /// <summary>
    /// Modèle métier pour la clé primaire ou unique des programmes
    /// </summary>
    public class ProgrammeModelKey : IModelKey
    {
        /// <summary>
        /// String key supplied by the caller; null! requires it to be set before insert.
        /// </summary>
        public string Id { get; set; } = null!;
    }
}
