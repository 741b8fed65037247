using GallaTor.Domain.Models;

namespace Lordaren.InfraElevage.MajIC.Models
{
    /// <summary>
    /// Modèle métier pour la clé primaire ou unique des éléments
    /// </summary>
    public class ElementModelKey : IModelKey
    {
        /// <summary>
        /// 0 marks an element that has not yet been saved.
        /// </summary>
        public int Id { get; set; }
    }
}
