using GallaTor.Domain.Models;

namespace Lordaren.InfraElevage.MajIC.Models
{
    /// <summary>
    /// Modèle métier pour la clé primaire ou unique des tables
    /// </summary>
    public class TableModelKey : IModelKey
    {
        /// <summary>
        /// 0 marks a table that has not yet been saved.
        /// </summary>
        public int Id { get; set; }
    }
}
