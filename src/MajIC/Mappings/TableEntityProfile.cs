/*
 * Converts between TableEntity and the Table data model both ways. Entity to model goes through
 * the base class's BuildDataModel keyed by TableId; model to entity unwraps the ids, copies the
 * fields under their entity names and casts the deletion mode, then adds the tracking fields.
 */
using GallaTor.Domain.DataModels.Helpers;
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Mappings;

public sealed class TableEntityProfile : BaseUpdateTrackingMappingProfile<TableEntity, Table>
{
    public TableEntityProfile() : base() { }

    protected override Table ProcessMap(IMapper mapper, TableEntity src) => BuildDataModel<TableId, Table>(src);

    protected override TableEntity ProcessMapBack(IMapper mapper, Table src)
    {
        // Gestion de l'ID que l'on déclare sur base 0 s'il n'est pas initialisé
        int id;
        // Example: a new Table with no Id is stored with Id 0, while one whose Id holds TId 3
        // keeps 3.
        if (src.Id != null)
        {
            id = src.Id.TId;
        }
        else
        {
            id = 0;
        }

        // Several names differ between model and entity, such as ProcedureDebut to ProcDebut,
        // ConditionsEffacement to CondEffacement and DateMaj to DtMaj, so a field added on one
        // side needs its pair written here by hand.
        var result = new TableEntity
        {
            Id = id,
            ElementId = src.ElementId.EId,
            TitreTable = src.TitreTable,
            ProcDebut = src.ProcedureDebut,
            ProcChargement = src.ProcedureChargement,
            CondEffacement = src.ConditionsEffacement,
            NomTableLocale = src.NomTableLocale,
            ProcFin = src.ProcedureFin,
            DtMaj = src.DateMaj,
            NbEnr = src.NombreEnregistrements,
            TpsExec = src.TempsExecution,
            ModeEffacement = (byte)src.ModeEffacement,
            BDLocale = src.BDLocale
        };
        // Tracking fields are set last by the base class helper, after the initializer has built
        // the entity.
        InternalMapUpdateTrackingFields(src, result);
        return result;
    }
}
