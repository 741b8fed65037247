/*
 * Holds a programme as a business model. It has the string Id from ProgrammeModelKey, an optional
 * Description, and the four audit fields required by IUpdateTrackingModel.
 */
using System;
using GallaTor.Domain.Models;
using Lordaren.InfraElevage.MajIC.Entities;

namespace Lordaren.InfraElevage.MajIC.Models
{
    /// <summary>
    /// Modèle métier pour les programmes
    /// </summary>
    public class ProgrammeModel :
        ProgrammeModelKey,
        IModel,
        IUpdateTrackingModel
    {
        public string? Description { get; set; }

        #region IUpdateTrackingModel

        public int UMaj { get; set; }

        public DateTime DMaj { get; set; }

        public int UCre { get; set; }

        public DateTime DCre { get; set; }

        #endregion
    }
}
