/*
 * Converts TableEntityKey to and from TableId both ways by wrapping or unwrapping the single
 * integer.
 */
using GallaTor.Domain.DataModels.Helpers;
using GallaTor.Mapping;
using Lordaren.InfraElevage.MajIC.Entities;

namespace Lordaren.InfraElevage.MajIC.Mappings;

public sealed class TableEntityKeyProfile : MappingProfile<TableEntityKey, StrongIds.TableId>
{
    public TableEntityKeyProfile() : base() { }

    protected override StrongIds.TableId ProcessMap(IMapper mapper, TableEntityKey src)
        => new StrongIds.TableId(src.Id);

    /// <summary>
    /// Example: a TableId holding TId 9 gives a key with Id 9.
    /// </summary>
    protected override TableEntityKey ProcessMapBack(IMapper mapper, StrongIds.TableId src)
        => new TableEntityKey { Id = src.TId };
}
