using System;
using GallaTor.Domain.Models;

namespace Lordaren.InfraElevage.MajIC.Models
{
    /// <summary>
    /// Modèle métier pour les associations entre les éléments et les programmes
    /// </summary>
    public class ProgElementModel :
        ProgElementModelKey,
        IModel,
        IUpdateTrackingModel
    {
        #region IUpdateTrackingModel

        /// <summary>
        /// The link carries only audit fields; its identity lies entirely in the key class.
        /// </summary>
        public int UMaj { get; set; }

        public DateTime DMaj { get; set; }

        public int UCre { get; set; }

        public DateTime DCre { get; set; }

        #endregion
    }
}
