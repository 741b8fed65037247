/*
 * Converts a table model key to a TableId and back by wrapping or unwrapping its single integer.
 */
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.Models;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.MajIC.Mappings;
public sealed class TableModelKeyProfile : MappingProfile<TableModelKey, TableId>
{
    public TableModelKeyProfile() : base(ProfileMode.Bidirectional) { }
    protected override TableId InternalMap(TableModelKey src) => new(src.Id);
    protected override TableModelKey InternalMapBack(TableId src) => new() { Id = src.TId };
}
