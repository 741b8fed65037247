/*
 * Holds an element's data as a flat business model. It takes its int Id from ElementModelKey and
 * adds display, procedure and last-run fields plus the four audit fields. ElementModelProfile maps
 * it to and from the Element entity. ProgElementsRepository fills it directly from SQL rows.
 */
using System;
using GallaTor.Domain.Models;

namespace Lordaren.InfraElevage.MajIC.Models
{
    /// <summary>
    /// Modèle métier pour les éléments
    /// </summary>
    public class ElementModel :
        ElementModelKey,
        IModel,
        IUpdateTrackingModel
    {
        /// <summary>
        /// Stored as int, like the entity's TypePanel.
        /// </summary>
        public int TypePanel { get; set; }

        public string? TitreLabel { get; set; }

        public string? TitreElement { get; set; }

        /// <summary>
        /// Being a byte, the column number ranges over 0–255. ProgElementsRepository sorts a
        /// programme's elements by this column first, then by NumLigne.
        /// </summary>
        public byte NumColonne { get; set; }

        public byte NumLigne { get; set; }

        public string? Description { get; set; }

        public string? ProcDebut { get; set; }

        /// <summary>
        /// The nullable last-run fields stay null when the row has no value.
        /// </summary>
        public DateTime? DtMaj { get; set; }

        public int? NbEnr { get; set; }

        public long? TpsExec { get; set; }

        public string? ProcFin { get; set; }

        public byte? ModeRechargement { get; set; }

        public string? BDProcDebut { get; set; }

        public string? BDProcFin { get; set; }

        #region IUpdateTrackingModel

        /// <summary>
        /// The four audit fields are copied by InternalMapUpdateTrackingFields in
        /// ElementModelProfile.
        /// </summary>
        public int UMaj { get; set; }

        public DateTime DMaj { get; set; }

        public int UCre { get; set; }

        public DateTime DCre { get; set; }

        #endregion
    }
}
