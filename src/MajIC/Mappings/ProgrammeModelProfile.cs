/*
 * Converts programme models to entities and back, with the forward direction left entirely to the
 * base BuildEntity helper.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.Models;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Mappings;

public sealed class ProgrammeModelProfile : BaseUpdateTrackingMappingProfile<ProgrammeModel, Programme>
{
    public ProgrammeModelProfile() : base(ProfileMode.Bidirectional) { }
    protected override Programme InternalMap(ProgrammeModel src)
        => BuildEntity<ProgrammeId, Programme>(src);

    /// <summary>
    /// Only the id number and description are copied here. Any other model members keep their
    /// defaults unless the tracking helper sets them.
    /// </summary>
    protected override ProgrammeModel InternalMapBack(Programme src)
    {
        var result  = new ProgrammeModel
                      {
                          Id = src.Id.PId, Description = src.Description
                      };

        InternalMapUpdateTrackingFields(src, result);
        return result;
    }
}
