using GallaTor.Domain.Models;

namespace Lordaren.InfraElevage.MajIC.Models
{
    /// <summary>
    /// Modèle métier pour la clé primaire ou unique des instructions
    /// </summary>
    public class InstructionModelKey : IModelKey
    {
        /// <summary>
        /// 0 marks an instruction that has not yet been saved.
        /// </summary>
        public int Id { get; set; }
    }
}
