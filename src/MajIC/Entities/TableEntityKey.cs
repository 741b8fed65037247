/*
 * Single integer key for a table, turned to and from the TableId strong id by
 * TableEntityKeyProfile.
 */
using GallaTor.Domain.Entities;

namespace Lordaren.InfraElevage.MajIC.Entities;

public class TableEntityKey : IEntityKey
{
    public int Id { get; set; }
}
