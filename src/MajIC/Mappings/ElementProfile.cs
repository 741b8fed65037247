/*
 * Converts import elements between the stored row and the domain model, in both directions. The
 * key profile wraps the integer Id in an ElementId and unwraps it again. The entity profile builds
 * the model from a row through BuildDataModel. Going back, it rebuilds the row field by field and
 * then copies the tracking fields. Both profiles pass ProfileMode.Both, so each one serves reads
 * and writes.
 */
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;
using GallaTor.Mapping;

namespace Lordaren.InfraElevage.MajIC.Mappings;

/// <summary>
/// Profil de mapping entre <see cref="ElementEntityKey"/> et <see cref="ElementId"/>
/// </summary>
public sealed class ElementEntityKeyProfile : MappingProfile<ElementEntityKey, ElementId>
{
    public ElementEntityKeyProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override ElementId ProcessMap(IMapper mapper, ElementEntityKey src)
    {
        return new ElementId(src.Id);
    }

    protected override ElementEntityKey ProcessMapBack(IMapper mapper, ElementId src)
    {
        return new ElementEntityKey
        {
            Id = src.EId
        };
    }
}

/// <summary>
/// Profil de mapping entre <see cref="ElementEntity"/> et <see cref="Element"/> en incluant les champs
/// de suivi. (<see cref="BaseUpdateTrackingMappingProfile{TEntity,TDataModel}"/> qui se base sur
/// <see cref="MajICUpdateTrackingDataModelMapper"/>).
/// </summary>
public sealed class ElementEntityProfile : BaseUpdateTrackingMappingProfile<ElementEntity, Element>
{
    public ElementEntityProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override Element ProcessMap(IMapper mapper, ElementEntity src)
    {
        return BuildDataModel<ElementId, Element>(src);
    }

    protected override ElementEntity ProcessMapBack(IMapper mapper, Element src)
    {
        // A model with a null Id maps to Id 0. For example, an element with no id yet gives a row
        // with Id = 0.
        int id = 0;
        if (src.Id != null)
        {
            id = src.Id.EId;
        }

        // The model's long names (ProcedureDebut, NombreEnregistrements, TempsExecution) land on
        // the short column-named properties. TypePanel goes through an explicit int cast and
        // ModeRechargement through a byte? cast, so a null ModeRechargement stays null.
        ElementEntity entityKey = new ElementEntity
        {
            Id = id,
            TypePanel = (int)src.TypePanel,
            TitreLabel = src.TitreLabel,
            TitreElement = src.TitreElement,
            NumColonne = src.NumColonne,
            NumLigne = src.NumLigne,
            Description = src.Description,
            ProcDebut = src.ProcedureDebut,
            DtMaj = src.DateMaj,
            NbEnr = src.NombreEnregistrements,
            TpsExec = src.TempsExecution,
            ProcFin = src.ProcedureFin,
            ModeRechargement = (byte?) src.ModeRechargement,
            BDProcDebut = src.BDProcedureDebut,
            BDProcFin = src.BDProcedureFin
        };

        // The initializer sets none of UMaj, DMaj, UCre or DCre; this base-class call brings the
        // tracking data onto the row before it is returned.
        InternalMapUpdateTrackingFields(src, entityKey);

        return entityKey;
    }
}
