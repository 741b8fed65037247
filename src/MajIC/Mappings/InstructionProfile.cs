/*
 * Converts SQL instructions between their stored row and the domain model, in both directions.
 * InstructionEntityKeyProfile wraps the integer key as an InstructionId and unwraps it again.
 * InstructionEntityProfile builds the model through BuildDataModel. Going back, it rebuilds the
 * row by hand and then adds the tracking fields.
 */
using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;
using GallaTor.Mapping;

namespace Lordaren.InfraElevage.MajIC.Mappings;

/// <summary>
/// Profil de mapping entre <see cref="InstructionEntityKey"/> et <see cref="InstructionId"/>
/// </summary>
public sealed class InstructionEntityKeyProfile : MappingProfile<InstructionEntityKey, InstructionId>
{
    public InstructionEntityKeyProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override InstructionId ProcessMap(IMapper mapper, InstructionEntityKey src)
    {
        return new InstructionId(src.Id);
    }

    protected override InstructionEntityKey ProcessMapBack(IMapper mapper, InstructionId src)
    {
        return new InstructionEntityKey
        {
            Id = src.IId
        };
    }
}

/// <summary>
/// Profil de mapping entre <see cref="InstructionEntity"/> et <see cref="Instruction"/> en incluant les champs
/// de suivi. (<see cref="BaseUpdateTrackingMappingProfile{TEntity,TDataModel}"/> qui se base sur
/// <see cref="MajICUpdateTrackingDataModelMapper"/>).
/// </summary>
public sealed class InstructionEntityProfile : BaseUpdateTrackingMappingProfile<InstructionEntity, Instruction>
{
    public InstructionEntityProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override Instruction ProcessMap(IMapper mapper, InstructionEntity src)
    {
        return BuildDataModel<InstructionId, Instruction>(src);
    }

    protected override InstructionEntity ProcessMapBack(IMapper mapper, Instruction src)
    {
        // An instruction model with a null Id becomes a row with Id 0.
        int id = 0;
        if (src.Id != null)
        {
            id = src.Id.IId;
        }

        // TableId is read from src.TableId.TId with no null check, unlike Id, so the model must
        // carry a table id before it is mapped back. DbConnexion is narrowed to byte with an
        // explicit cast. Ordre, AvecDepartement, Departement and TimeOut are copied as they are.
        InstructionEntity entityKey = new InstructionEntity
        {
            Id = id,
            TableId = src.TableId.TId,
            DbConnexion = (byte) src.DbConnexion,
            SqlText = src.SqlText,
            Ordre = src.Ordre,
            AvecDepartement = src.AvecDepartement,
            Departement = src.Departement,
            DtMaj = src.DateMaj,
            NbEnr = src.NombreEnregistrements,
            TpsExec = src.TempsExecution,
            TimeOut = src.TimeOut
        };

        // Called last so the tracking fields are set on the same row object that is returned.
        InternalMapUpdateTrackingFields(src, entityKey);

        return entityKey;
    }
}
