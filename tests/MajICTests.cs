/*
 * Exercises the MajIC repositories on a fresh database per test: programmes keyed by a
 * caller-supplied string, elements, tables under an element, instructions under a table, and the
 * links between programmes and elements. Inserts and updates take the acting user, which the tests
 * read back as UCre and UMaj. The tests also pin filtering and ordering rules: reads by parent
 * return only that parent's rows, and a programme's elements come back sorted by column, then
 * line.
 */
using GallaTor.Domain.Authorization.StrongIds;
using Lordaren.InfraElevage.MajIC.Entities;
using Lordaren.InfraElevage.MajIC.Repositories;
using Lordaren.InfraElevage.MajIC.StrongIds;

namespace Lordaren.InfraElevage.Tests;

/// <summary>MajIC refresh programmes, elements, tables, instructions and their links.</summary>
public class MajICTests : DatabaseTest
{
    /// <summary>
    /// Id 2 is the seeded system user; after an insert both UCre and UMaj hold 2, and an update by
    /// Editor moves only UMaj to 7.
    /// </summary>
    private static readonly UserId Creator = new(2);
    private static readonly UserId Editor = new(7);

    private IElementsRepository Elements => Get<IElementsRepository>();
    private ITablesRepository Tables => Get<ITablesRepository>();
    private IProgElementsRepository Links => Get<IProgElementsRepository>();

    /// <summary>
    /// Fills every input column but leaves the run results DateMaj, NombreEnregistrements and
    /// TempsExecution unset, which the first test expects to read back as null.
    /// </summary>
    private static Element NewElement(string titre, byte colonne, byte ligne) => new()
    {
        TypePanel = 2, TitreLabel = titre, TitreElement = "Élément " + titre, NumColonne = colonne, NumLigne = ligne,
        Description = "Description " + titre, ProcedureDebut = "p_debut", ProcedureFin = "p_fin", ModeRechargement = 1,
        BDProcedureDebut = "BD_DEBUT", BDProcedureFin = "BD_FIN"
    };

    /// <summary>
    /// The returned entity carries the generated Id, which callers use as the parent key for tables
    /// and links.
    /// </summary>
    private async Task<Element> NewElementAsync(string titre, byte colonne = 1, byte ligne = 1)
        => (await Elements.InsertGetEntityAsync(NewElement(titre, colonne, ligne), Creator, None))!;

    /// <summary>
    /// nom becomes NomTableLocale, the value the parent-filter test sorts and compares.
    /// </summary>
    private static Table NewTable(ElementId elementId, string nom) => new()
    {
        ElementId = elementId, TitreTable = "Table " + nom, ProcedureDebut = "t_debut", ProcedureChargement = "t_charge",
        ConditionsEffacement = "WHERE Annee = 2026", NomTableLocale = nom, ProcedureFin = "t_fin", ModeEffacement = 3, BDLocale = "LOCALE"
    };

    [Fact]
    public async Task Programmes_elements_tables_instructions_and_links()
    {
        var programmes = Get<IProgrammesRepository>();
        var programmeId = new ProgrammeId("PROG_LAIT");
        // Inserted with only its key, so GetAllAsync below counts two programmes.
        Assert.True(await programmes.InsertWithPkAsync(new Programme { Id = new ProgrammeId("PROG_VIANDE") }, Creator, None));
        var programme = await programmes.InsertGetEntityWithPkAsync(new Programme { Id = programmeId, Description = "Lait" }, Creator, None);
        Assert.Equal((programmeId, "Lait", 2, 2), (programme!.Id, programme.Description, programme.UCre, programme.UMaj));
        programme.Description = "Lait de vache";
        Assert.Equal("Lait de vache", (await programmes.UpdateGetEntityAsync(programme, Editor, None))!.Description);
        Assert.Equal(2, (await programmes.GetAllAsync(None)).Count);

        var element = NewElement("Collecte", 2, 1);
        // Only the generated key comes back, so the element is read again to check each stored
        // column.
        var elementId = await Elements.InsertGetKeyAsync(element, Creator, None);
        var stored = await Elements.GetByIdAsync(elementId!, None);
        Assert.Equal((2, "Collecte", "Élément Collecte", (byte)2, (byte)1, "Description Collecte"),
                     (stored!.TypePanel, stored.TitreLabel, stored.TitreElement, stored.NumColonne, stored.NumLigne, stored.Description));
        Assert.Equal(("p_debut", "p_fin", (byte)1, "BD_DEBUT", "BD_FIN"),
                     (stored.ProcedureDebut, stored.ProcedureFin, stored.ModeRechargement, stored.BDProcedureDebut, stored.BDProcedureFin));
        Assert.Equal((null, null, null), (stored.DateMaj, stored.NombreEnregistrements, stored.TempsExecution));
        stored.DateMaj = new DateTime(2026, 12, 1, 6, 30, 0);
        stored.NombreEnregistrements = 1234;
        // Five billion exceeds the int range (2,147,483,647), so this checks that TempsExecution
        // round-trips as a 64-bit value.
        stored.TempsExecution = 5_000_000_000;
        Assert.True(await Elements.UpdateAsync(stored, Editor, None));
        var run = await Elements.GetByIdAsync(elementId!, None);
        Assert.Equal((new DateTime(2026, 12, 1, 6, 30, 0), 1234, 5_000_000_000L), (run!.DateMaj, run.NombreEnregistrements, run.TempsExecution));

        var table = await Tables.InsertGetEntityAsync(NewTable(elementId!, "T_COLLECTE"), Creator, None);
        Assert.Equal((elementId, "t_debut", "t_charge", "WHERE Annee = 2026", "t_fin", (byte)3, "LOCALE"),
                     (table!.ElementId, table.ProcedureDebut, table.ProcedureChargement, table.ConditionsEffacement, table.ProcedureFin, table.ModeEffacement, table.BDLocale));
        Assert.Equal((null, null, null), (table.DateMaj, table.NombreEnregistrements, table.TempsExecution));
        (table.DateMaj, table.NombreEnregistrements, table.TempsExecution) = (new DateTime(2026, 12, 2), 10, 250L);
        var loadedTable = await Tables.UpdateGetEntityAsync(table, Editor, None);
        Assert.Equal((new DateTime(2026, 12, 2), 10, 250L), (loadedTable!.DateMaj, loadedTable.NombreEnregistrements, loadedTable.TempsExecution));

        var instructions = Get<IInstructionsRepository>();
        // Optional columns left out here, such as NombreEnregistrements, read back as null below.
        var instruction = new Instruction { TableId = table.Id!, DbConnexion = 2, SqlText = "DELETE FROM T_COLLECTE;", Ordre = 1, AvecDepartement = true, Departement = "35", TimeOut = 600 };
        Assert.True(await instructions.InsertAsync(instruction, Creator, None));
        // Single fails unless exactly one instruction hangs off this table.
        var loaded = (await instructions.GetAllByTableAsync(table.Id!, None)).Single();
        Assert.Equal(((byte)2, "DELETE FROM T_COLLECTE;", (byte)1, true, "35", 600, (int?)null),
                     (loaded.DbConnexion, loaded.SqlText, loaded.Ordre, loaded.AvecDepartement, loaded.Departement, loaded.TimeOut, loaded.NombreEnregistrements));
        (loaded.DateMaj, loaded.NombreEnregistrements, loaded.TempsExecution, loaded.SqlText) = (new DateTime(2026, 12, 3), 5, 40L, "TRUNCATE TABLE T_COLLECTE;");
        Assert.True(await instructions.UpdateAsync(loaded, Editor, None));
        var rerun = await instructions.GetByIdAsync(loaded.Id!, None);
        Assert.Equal((new DateTime(2026, 12, 3), 5, 40L, "TRUNCATE TABLE T_COLLECTE;"), (rerun!.DateMaj, rerun.NombreEnregistrements, rerun.TempsExecution, rerun.SqlText));
        // Rows are removed child first: the instruction, then the link, table, element and
        // programme.
        Assert.True(await instructions.DeleteAsync(loaded.Id!, None));

        // The link's key is the pair of programme and element ids, supplied by the caller, hence
        // the WithPk insert.
        var link = await Links.InsertGetEntityWithPkAsync(new ProgElement { Id = new ProgElementId(programmeId, elementId!) }, Creator, None);
        Assert.Equal((programmeId, elementId, 2), (link!.Id!.ProgId, link.Id.ElemId, link.UCre));
        Assert.Equal(link.Id, (await Links.GetByIdAsync(link.Id, None))!.Id);
        // Reading by programme yields the linked elements themselves, so their ids are compared
        // with the element's.
        Assert.Equal([elementId], (await Links.GetAllByProgrammeAsync(programmeId, None)).Select(e => e.Id));
        Assert.True(await Links.DeleteAsync(link.Id, None));
        Assert.Empty(await Links.GetAllAsync(None));

        Assert.True(await Tables.DeleteAsync(table.Id!, None));
        Assert.True(await Elements.DeleteAsync(elementId!, None));
        Assert.True(await programmes.DeleteAsync(programmeId, None));
        Assert.Null(await programmes.GetByIdAsync(programmeId, None));
    }

    [Fact]
    public async Task Tracking_fields_set_on_insert_and_update()
    {
        // One second of margin below the call time, so a DCre taken at or just before this point
        // still falls in range.
        var before = DateTime.Now.AddSeconds(-1);
        var element = await NewElementAsync("Suivi");
        Assert.Equal((2, 2), (element.UCre, element.UMaj));
        Assert.InRange(element.DCre, before, DateTime.Now);
        Assert.Equal(element.DCre, element.DMaj);

        // Overwriting the creation fields on the client side; the update below must ignore both.
        element.UCre = 99;
        element.DCre = new DateTime(2000, 1, 1);
        var updated = await Elements.UpdateGetEntityAsync(element, Editor, None);
        Assert.Equal((2, 7), (updated!.UCre, updated.UMaj));
        // element.DMaj still holds the insert instant, equal to the original DCre, so this shows
        // the stored creation date survived the value set above.
        Assert.Equal(element.DMaj, updated.DCre);
        Assert.True(updated.DMaj >= updated.DCre);
    }

    [Fact]
    public async Task Reads_by_parent_keep_to_that_parent()
    {
        var first = await NewElementAsync("Premier");
        var second = await NewElementAsync("Second");
        // Two tables under the first element and one under the second, so a read by element must
        // leave out T3.
        await Tables.InsertAsync(NewTable(first.Id!, "T1"), Creator, None);
        await Tables.InsertAsync(NewTable(first.Id!, "T2"), Creator, None);
        var other = await Tables.InsertGetEntityAsync(NewTable(second.Id!, "T3"), Creator, None);
        // Order() because the repository's row order is not part of what is checked.
        Assert.Equal(["T1", "T2"], (await Tables.GetAllByElementAsync(first.Id!, None)).Select(t => t.NomTableLocale).Order());

        var instructions = Get<IInstructionsRepository>();
        // Either table will do; both belong to the first element.
        var t1 = (await Tables.GetAllByElementAsync(first.Id!, None)).First();
        await instructions.InsertAsync(new Instruction { TableId = t1.Id!, SqlText = "A", Ordre = 1 }, Creator, None);
        await instructions.InsertAsync(new Instruction { TableId = t1.Id!, SqlText = "B", Ordre = 2 }, Creator, None);
        await instructions.InsertAsync(new Instruction { TableId = other!.Id!, SqlText = "C", Ordre = 1 }, Creator, None);
        Assert.Equal(["A", "B"], (await instructions.GetAllByTableAsync(t1.Id!, None)).Select(i => i.SqlText).Order());
        // An unknown table id yields an empty list rather than null.
        Assert.Empty(await instructions.GetAllByTableAsync(new TableId(999), None));
    }

    [Fact]
    public async Task Programme_elements_sorted_by_column_then_line()
    {
        var programmes = Get<IProgrammesRepository>();
        var lait = new ProgrammeId("LAIT");
        var viande = new ProgrammeId("VIANDE");
        await programmes.InsertWithPkAsync(new Programme { Id = lait }, Creator, None);
        await programmes.InsertWithPkAsync(new Programme { Id = viande }, Creator, None);
        foreach (var (titre, colonne, ligne) in new[] { ("C2L1", 2, 1), ("C1L2", 1, 2), ("C1L1", 1, 1), ("C10L0", 10, 0) })
        {
            var element = await NewElementAsync(titre, (byte)colonne, (byte)ligne);
            Assert.True(await Links.InsertWithPkAsync(new ProgElement { Id = new ProgElementId(lait, element.Id!) }, Creator, None));
        }

        // Linked to the other programme, so it must neither show up for LAIT nor be removed by
        // LAIT's bulk delete.
        var autre = await NewElementAsync("AUTRE");
        await Links.InsertWithPkAsync(new ProgElement { Id = new ProgElementId(viande, autre.Id!) }, Creator, None);

        Assert.Equal(["C1L1", "C1L2", "C2L1", "C10L0"], (await Links.GetAllByProgrammeAsync(lait, None)).Select(e => e.TitreLabel));
        Assert.True(await Links.DeleteAllByProgrammeAsync(lait, None));
        Assert.Empty(await Links.GetAllByProgrammeAsync(lait, None));
        // A second bulk delete on a programme with no links left still returns true.
        Assert.True(await Links.DeleteAllByProgrammeAsync(lait, None));
        Assert.Single(await Links.GetAllAsync(None));
    }
}
