// Stand-in for GallaTor.Data (worker options, transactions and table mappings of the GallaTor framework).
using System.Reflection;
using GallaTor.Domain.Models;

namespace GallaTor.Data;

/// <summary>Options d'un worker de base de données.</summary>
public class DBWorkerOptions { }

/// <summary>Transaction d'un worker : seul le détenteur du Guid rendu par BeginTransaction la termine.</summary>
public interface IDapperDbTransaction
{
    Guid BeginTransaction();
    void CommitTransaction(Guid transactionUid);
    void RollbackTransaction(Guid transactionUid);
}

/// <summary>Un texte SQL et ses paramètres.</summary>
public sealed record QueryInfo(string SqlText, IReadOnlyDictionary<string, object?> QueryParameters);

/// <summary>
/// Le SQL d'une table tiré des propriétés du modèle ; les colonnes de clé sont celles de TModelKey.
/// Les valeurs passent toujours en paramètres.
/// </summary>
public sealed class TableMapping<TModel, TModelKey> where TModelKey : IModelKey
{
    private static readonly PropertyInfo[] Keys = typeof(TModelKey).GetProperties();
    private static readonly PropertyInfo[] Columns = typeof(TModel).GetProperties().Where(p => p.CanWrite).ToArray();

    public TableMapping(string tableName) => TableName = tableName;

    public string TableName { get; }

    public QueryInfo GetSelectAll() => new($"SELECT * FROM {TableName};", new Dictionary<string, object?>());

    public QueryInfo GetSelectById(TModelKey key) => new($"SELECT * FROM {TableName} WHERE {KeyFilter()};", Values(key, Keys));

    /// <summary>Insertion qui rend la ligne ; la clé n'est écrite que si elle vient avec le modèle (withPk).</summary>
    public QueryInfo GetInsert(TModel model, bool withPk = false)
    {
        var columns = Columns.Where(p => withPk || !IsKey(p)).ToArray();
        return new($"INSERT INTO {TableName} ({string.Join(", ", columns.Select(p => $"[{p.Name}]"))}) OUTPUT INSERTED.* " +
                   $"VALUES ({string.Join(", ", columns.Select(p => "@" + p.Name))});", Values(model!, columns));
    }

    /// <summary>Mise à jour des colonnes hors clé ; l'utilisateur et la date de création restent.</summary>
    public QueryInfo GetUpdate(TModel model)
    {
        var columns = Columns.Where(p => !IsKey(p) && p.Name is not (nameof(IUpdateTrackingModel.UCre) or nameof(IUpdateTrackingModel.DCre))).ToArray();
        return new($"UPDATE {TableName} SET {string.Join(", ", columns.Select(p => $"[{p.Name}] = @{p.Name}"))} WHERE {KeyFilter()};",
                   Values(model!, Columns));
    }

    public QueryInfo GetDelete(TModelKey key) => new($"DELETE FROM {TableName} WHERE {KeyFilter()};", Values(key, Keys));

    private static bool IsKey(PropertyInfo property) => Keys.Any(k => k.Name == property.Name);

    private static string KeyFilter() => string.Join(" AND ", Keys.Select(k => $"([{k.Name}] = @{k.Name})"));

    private static Dictionary<string, object?> Values(object source, IEnumerable<PropertyInfo> properties)
        => properties.ToDictionary(p => p.Name, p => p.GetValue(source));
}
