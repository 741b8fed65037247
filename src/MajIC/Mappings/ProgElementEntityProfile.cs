using Lordaren.InfraElevage.MajIC.DataModels;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.StrongIds;
using GallaTor.Mapping;

namespace Lordaren.InfraElevage.MajIC.Mappings;

/// <summary>
/// Profil de mapping entre <see cref="ProgElementEntity"/> et <see cref="ProgElement"/> en incluant les champs
/// de suivi. (<see cref="BaseUpdateTrackingMappingProfile{TEntity,TDataModel}"/> qui se base sur
/// <see cref="MajICUpdateTrackingDataModelMapper"/>).
/// </summary>
public sealed class ProgElementEntityProfile : BaseUpdateTrackingMappingProfile<ProgElementEntity, ProgElement>
{
    public ProgElementEntityProfile()
        : base(ProfileMode.Both)
    {
    }

    protected override ProgElement ProcessMap(IMapper mapper, ProgElementEntity src)
    {
        // The strong id is composite, made of a programme and an element.
        return BuildDataModel<ProgElementId, ProgElement>(src);
    }

    protected override ProgElementEntity ProcessMapBack(IMapper mapper, ProgElement src)
    {
        // Src.Id and both of its parts must be set, because no missing-id default is used here.
        ProgElementEntity entityKey = new ProgElementEntity
        {
            ProgrammeId = src.Id.ProgId.PId,
            ElementId = src.Id.ElemId.EId
        };

        InternalMapUpdateTrackingFields(src, entityKey);

        return entityKey;
    }
}
