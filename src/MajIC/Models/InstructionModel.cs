using System;
using GallaTor.Domain.Models;

namespace Lordaren.InfraElevage.MajIC.Models
{
    /// <summary>
    /// Modèle métier pour les instructions
    /// </summary>
    public class InstructionModel :
        InstructionModelKey,
        IModel,
        IUpdateTrackingModel
    {
        public int TableId { get; set; }

        /// <summary>
        /// A byte, like the entity's DbConnexion, so its values fit in 0–255.
        /// </summary>
        public byte DbConnexion { get; set; }

        public string? SqlText { get; set; }

        /// <summary>
        /// Byte sequence number for an instruction within its table.
        /// </summary>
        public byte Ordre { get; set; }

        public bool AvecDepartement { get; set; }

        public string? Departement { get; set; }

        public DateTime? DtMaj { get; set; }

        public int? NbEnr { get; set; }

        public long? TpsExec { get; set; }

        /// <summary>
        /// Not nullable, so it is always copied from the entity.
        /// </summary>
        public int TimeOut { get; set; }

        #region IUpdateTrackingModel

        public int UMaj { get; set; }

        public DateTime DMaj { get; set; }

        public int UCre { get; set; }

        public DateTime DCre { get; set; }

        #endregion
    }
}
