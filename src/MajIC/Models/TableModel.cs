/*
 * Holds a table's data as a business model. It has the int Id from TableModelKey, the owning
 * element's id, its procedures and erase settings, last-run statistics, and the four audit fields.
 */
using System;
using GallaTor.Domain.Models;

namespace Lordaren.InfraElevage.MajIC.Models
{
    /// <summary>
    /// Modèle métier pour les tables
    /// </summary>
    public class TableModel :
        TableModelKey,
        IModel,
        IUpdateTrackingModel
    {
        /// <summary>
        /// This is a plain int link to the owning element. TablesRepository.GetAllByElementAsync
        /// filters rows on this column.
        /// </summary>
        public int ElementId { get; set; }

        public string? TitreTable { get; set; }

        public string? ProcDebut { get; set; }

        public string? ProcChargement { get; set; }

        public string? CondEffacement { get; set; }

        public string? NomTableLocale { get; set; }

        public string? ProcFin { get; set; }

        public DateTime? DtMaj { get; set; }

        public int? NbEnr { get; set; }

        public long? TpsExec { get; set; }

        /// <summary>
        /// As a byte, the erase mode fits in 0–255.
        /// </summary>
        public byte ModeEffacement { get; set; }

        public string? BDLocale { get; set; }

        #region IUpdateTrackingModel

        public int UMaj { get; set; }

        public DateTime DMaj { get; set; }

        public int UCre { get; set; }

        public DateTime DCre { get; set; }

        #endregion
    }
}
