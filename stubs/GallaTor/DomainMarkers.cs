// Stand-in for GallaTor.Domain.Models, GallaTor.Domain.Entities and GallaTor.Core.Identifiers (markers of the GallaTor framework).
namespace GallaTor.Domain.Models
{
    /// <summary>Modèle d'une ligne de base de données.</summary>
    public interface IModel { }

    /// <summary>Clé d'un modèle.</summary>
    public interface IModelKey { }

    /// <summary>Champs de suivi d'un modèle : utilisateur et date de mise à jour et de création.</summary>
    public interface IUpdateTrackingModel
    {
        int UMaj { get; set; }
        DateTime DMaj { get; set; }
        int UCre { get; set; }
        DateTime DCre { get; set; }
    }
}

namespace GallaTor.Domain.Entities
{
    /// <summary>Entité du domaine.</summary>
    public interface IEntity { }

    /// <summary>Clé d'une entité.</summary>
    public interface IEntityKey { }

    /// <summary>Champs de suivi d'une entité.</summary>
    public interface IUpdateTrackingEntity
    {
        int UMaj { get; set; }
        DateTime DMaj { get; set; }
        int UCre { get; set; }
        DateTime DCre { get; set; }
    }
}

namespace GallaTor.Core.Identifiers
{
    /// <summary>Base des identifiants forts portant un Guid.</summary>
    public abstract record GuidId;

    /// <summary>Base des identifiants forts portant un entier.</summary>
    public abstract record IntId;
}
