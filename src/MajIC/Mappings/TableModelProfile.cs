/*
 * Converts table models to entities and back. The forward direction is left to the base
 * BuildEntity helper. The reverse copies each entity field onto the model's shorter-named columns,
 * then copies the update tracking fields.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.Models;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Mappings;

public sealed class TableModelProfile : BaseUpdateTrackingMappingProfile<TableModel, Table>
{
    public TableModelProfile() : base(ProfileMode.Bidirectional) { }
    protected override Table InternalMap(TableModel src) => BuildEntity<TableId, Table>(src);
    protected override TableModel InternalMapBack(Table src)
    {
        // An entity whose Id is null maps to a model with key 0 rather than failing, while an Id
        // of 12 gives 12.
        int tableKey = 0;
        if (src.Id is not null)
            tableKey = src.Id.TId;

        var result  = new TableModel
                      {
                          Id = tableKey,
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
                          ModeEffacement = src.ModeEffacement,
                          BDLocale = src.BDLocale
                      };

        // Finally, we want to map the update tracking fields
        InternalMapUpdateTrackingFields(src, result);
        return result;
    }
}
