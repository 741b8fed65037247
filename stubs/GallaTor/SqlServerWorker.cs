// Stand-in for GallaTor.Data.SqlServer (the SQL Server Dapper worker of the GallaTor framework): each database
// lives in SQLite files of one folder, and the T-SQL that the library sends is adapted to SQLite as it runs.
using System.Dynamic;
using System.Globalization;
using System.Text.RegularExpressions;
using GallaTor.Data;
using GallaTor.Mapping;
using Microsoft.Data.Sqlite;

namespace GallaTor.Data.SqlServer;

/// <summary>Où trouver les bases : un dossier (réglage de l'hôte) et le nom de la base.</summary>
public sealed record SqlServerConnectionString(string DataFolder, string Database);

/// <summary>
/// Worker d'une base : une connexion et au plus une transaction, partagées par les repositories d'une portée.
/// Chaque schéma (CREATE SCHEMA) est un fichier attaché à chaque connexion.
/// </summary>
public abstract partial class SqlServerDapperWorker : IDapperDbTransaction, IDisposable
{
    private static readonly Dictionary<string, Type> SqlTypes = new(StringComparer.OrdinalIgnoreCase)
    {
        ["int"] = typeof(int), ["integer"] = typeof(int), ["tinyint"] = typeof(byte), ["bigint"] = typeof(long), ["bit"] = typeof(bool),
        ["uniqueidentifier"] = typeof(Guid), ["datetime"] = typeof(DateTime), ["datetimeoffset"] = typeof(DateTimeOffset)
    };

    private readonly Queue<string> _createDbCommands = new();
    private readonly Dictionary<string, object?> _sessionContext = [];
    private readonly string _folder;
    private readonly int _timeOut;
    private readonly string _collation;
    private SqliteConnection? _connection;
    private SqliteTransaction? _transaction;
    private Guid _transactionOwner;

    /// <param name="databaseName">Vide : la base de la chaîne de connexion.</param>
    /// <param name="collation">Collation de la base ; elle devient NOCASE.</param>
    protected SqlServerDapperWorker(SqlServerConnectionString cnx, IServiceProvider serviceProvider, int timeOut, string databaseName, string collation)
    {
        _folder = cnx.DataFolder;
        DatabaseName = string.IsNullOrEmpty(databaseName) ? cnx.Database : databaseName;
        _timeOut = timeOut;
        _collation = collation;
    }

    public string DatabaseName { get; }

    /// <summary>Le contexte de la session ouverte (SESSION_CONTEXT).</summary>
    public IReadOnlyDictionary<string, object?> SessionContext => _sessionContext;

    private string MainFile => Path.Combine(_folder, DatabaseName + ".db");

    #region Création de la base

    protected abstract string FindDatabaseVersionPropertyName();

    protected abstract string FindDatabaseUpdateDatePropertyName();

    /// <summary>Met en file les commandes qui créent le contenu d'une base nouvelle.</summary>
    protected abstract void FillCommandsAfterDbCreated();

    protected void EnqueueCreateDbSqlCommand(string sql) => _createDbCommands.Enqueue(sql);

    public bool DatabaseExists() => File.Exists(MainFile);

    /// <summary>Crée la base, exécute dans l'ordre les commandes de FillCommandsAfterDbCreated et note version et date.</summary>
    public async Task CreateDatabaseAsync(CancellationToken cancellationToken)
    {
        FillCommandsAfterDbCreated();
        while (_createDbCommands.TryDequeue(out var sql))
        {
            await ExecuteAsync(sql, cancellationToken: cancellationToken);
        }

        await ExecuteAsync("CREATE TABLE EXTENDED_PROPERTIES (Name varchar(128) NOT NULL PRIMARY KEY, Value varchar(128) NULL);", cancellationToken: cancellationToken);
        const string insert = "INSERT INTO EXTENDED_PROPERTIES (Name, Value) VALUES (@name, @value);";
        await ExecuteAsync(insert, new { name = FindDatabaseVersionPropertyName(), value = GetType().Assembly.GetName().Version?.ToString() }, cancellationToken);
        await ExecuteAsync(insert, new { name = FindDatabaseUpdateDatePropertyName(), value = ToDb(DateTimeOffset.Now) }, cancellationToken);
    }

    #endregion

    #region Requêtes

    public async Task<IEnumerable<dynamic>> QueryAsync(string sql, object? param = null, CancellationToken cancellationToken = default)
        => await ReadAsync(sql, param, cancellationToken);

    public async Task<IEnumerable<T>> QueryAsync<T>(string sql, object? param = null, CancellationToken cancellationToken = default)
        => (await ReadAsync(sql, param, cancellationToken)).Select(EntityBuilder.Create<T>).ToList();

    public async Task<dynamic?> QueryFirstOrDefaultAsync(string sql, object? param = null, CancellationToken cancellationToken = default)
        => (await ReadAsync(sql, param, cancellationToken)).FirstOrDefault();

    public async Task<dynamic?> QuerySingleOrDefaultAsync(string sql, object? param = null, CancellationToken cancellationToken = default)
        => (await ReadAsync(sql, param, cancellationToken)).SingleOrDefault();

    public async Task<T?> QuerySingleOrDefaultAsync<T>(string sql, object? param = null, CancellationToken cancellationToken = default)
        => (await ReadAsync(sql, param, cancellationToken)).Select(EntityBuilder.Create<T>).SingleOrDefault();

    public async Task<dynamic> QuerySingleAsync(string sql, object? param = null, CancellationToken cancellationToken = default)
        => (await ReadAsync(sql, param, cancellationToken)).Single();

    public async Task<int> ExecuteAsync(string sql, object? param = null, CancellationToken cancellationToken = default)
    {
        await using var command = CreateCommand(sql, param);
        return command.CommandText.Length == 0 ? 0 : await command.ExecuteNonQueryAsync(cancellationToken);
    }

    public async Task<T> ExecuteScalarAsync<T>(string sql, object? param = null, CancellationToken cancellationToken = default)
    {
        await using var command = CreateCommand(sql, param);
        return (T)EntityBuilder.ConvertTo(await command.ExecuteScalarAsync(cancellationToken), typeof(T))!;
    }

    /// <summary>Les lignes, chaque valeur typée comme SQL Server la type d'après la colonne déclarée.</summary>
    private async Task<List<IDictionary<string, object?>>> ReadAsync(string sql, object? param, CancellationToken cancellationToken)
    {
        await using var command = CreateCommand(sql, param);
        await using var reader = await command.ExecuteReaderAsync(cancellationToken);
        var rows = new List<IDictionary<string, object?>>();
        while (await reader.ReadAsync(cancellationToken))
        {
            IDictionary<string, object?> row = new ExpandoObject();
            for (var i = 0; i < reader.FieldCount; i++)
            {
                var value = reader.IsDBNull(i) ? null : reader.GetValue(i);
                if (!row.ContainsKey(reader.GetName(i)))
                {
                    // Microsoft.Data.Sqlite gives back only long, double, string or byte[] values.
                    // Only the declared types listed in SqlTypes are converted back. A column
                    // declared with another SQL Server type, such as decimal, arrives as the raw
                    // SQLite value rather than the typed value SQL Server would return.
                    row[reader.GetName(i)] = SqlTypes.TryGetValue(reader.GetDataTypeName(i), out var type) ? EntityBuilder.ConvertTo(value, type) : value;
                }
            }

            rows.Add(row);
        }

        return rows;
    }

    private SqliteCommand CreateCommand(string sql, object? param)
    {
        var command = Open().CreateCommand();
        command.CommandText = Translate(sql);
        command.CommandTimeout = _timeOut;
        command.Transaction = _transaction;
        var values = param is null ? [] : EntityBuilder.ToValues(param);
        foreach (Match parameter in Parameter().Matches(command.CommandText))
        {
            if (!command.Parameters.Contains(parameter.Value) && values.TryGetValue(parameter.Groups[1].Value, out var value))
            {
                command.Parameters.AddWithValue(parameter.Value, ToDb(value));
            }
        }

        return command;
    }

    /// <summary>Une seule forme texte par type, pour que les comparaisons tiennent.</summary>
    private static object ToDb(object? value) => value switch
    {
        null => DBNull.Value,
        Guid guid => guid.ToString(),
        DateTimeOffset date => date.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture),
        DateTime date => date.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture),
        bool flag => flag ? 1 : 0,
        Enum code => Convert.ToInt64(code, CultureInfo.InvariantCulture),
        _ => value
    };

    #endregion

    #region T-SQL vers SQLite

    private string Translate(string sql)
    {
        var schema = CreateSchema().Match(sql);
        if (schema.Success)
        {
            return $"ATTACH DATABASE '{SchemaFile(schema.Groups[1].Value)}' AS {schema.Groups[1].Value};";
        }

        if (IdentityInsert().IsMatch(sql))
        {
            return string.Empty;
        }

        if (Create().IsMatch(sql))
        {
            sql = Identity().Replace(sql, "INTEGER");
            // SQLite's NOCASE folds only ASCII letters. Unlike a case-insensitive SQL Server
            // collation, it still treats accented capitals and their lower-case forms as
            // different.
            sql = sql.Replace("DEFAULT NEWID()", "DEFAULT (NEWID())").Replace(" CLUSTERED", string.Empty)
                     .Replace("varchar(max)", "varchar").Replace("COLLATE " + _collation, "COLLATE NOCASE");
            sql = IndexOptions().Replace(sql, string.Empty);
            // A SQLite foreign key takes no schema prefix, and its parent table must be in the
            // same database file, so the prefix is dropped. SQL Server accepts a schema-qualified
            // reference.
            sql = References().Replace(sql, "REFERENCES ");
        }

        // SQL Server's OUTPUT INSERTED.* before VALUES is moved to SQLite's RETURNING * after the
        // values list. The insert still returns the new row, generated key included, as its result
        // set.
        return OutputInserted().Replace(sql, "$1$2 RETURNING *");
    }

    private string SchemaFile(string schema) => Path.Combine(_folder, $"{DatabaseName}.{schema}.db");

    [GeneratedRegex(@"^\s*CREATE\s+SCHEMA\s+\[?(\w+)\]?", RegexOptions.IgnoreCase)]
    private static partial Regex CreateSchema();

    [GeneratedRegex(@"^\s*SET\s+IDENTITY_INSERT\b", RegexOptions.IgnoreCase)]
    private static partial Regex IdentityInsert();

    [GeneratedRegex(@"^\s*CREATE\s+(TABLE|VIEW)\b", RegexOptions.IgnoreCase)]
    private static partial Regex Create();

    [GeneratedRegex(@"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", RegexOptions.IgnoreCase)]
    private static partial Regex Identity();

    [GeneratedRegex(@"\s*\bWITH\s*\([^)]*\)|\bON\s+\[PRIMARY\]", RegexOptions.IgnoreCase)]
    private static partial Regex IndexOptions();

    [GeneratedRegex(@"\bREFERENCES\s+\w+\.", RegexOptions.IgnoreCase)]
    private static partial Regex References();

    [GeneratedRegex(@"^(\s*INSERT\s.*?)\s+OUTPUT\s+INSERTED\.\*(\s+VALUES\s*\(.*\))", RegexOptions.IgnoreCase | RegexOptions.Singleline)]
    private static partial Regex OutputInserted();

    [GeneratedRegex(@"@(\w+)")]
    private static partial Regex Parameter();

    #endregion

    #region Connexion, transaction et session

    /// <summary>La connexion du worker : sans pool, pour que chaque ouverture attache les schémas.</summary>
    private SqliteConnection Open()
    {
        if (_connection is not null)
        {
            return _connection;
        }

        Directory.CreateDirectory(_folder);
        var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = MainFile, Pooling = false, DefaultTimeout = _timeOut }.ToString());
        connection.Open();
        connection.CreateFunction("NEWID", () => Guid.NewGuid().ToString());
        using var command = connection.CreateCommand();
        command.CommandText = "PRAGMA foreign_keys = ON;" + string.Concat(
            Directory.GetFiles(_folder, $"{DatabaseName}.*.db").Select(file => Path.GetFileNameWithoutExtension(file)[(DatabaseName.Length + 1)..])
                     .Select(schema => $"ATTACH DATABASE '{SchemaFile(schema)}' AS {schema};"));
        command.ExecuteNonQuery();
        return _connection = connection;
    }

    public Guid BeginTransaction()
    {
        var transactionUid = Guid.NewGuid();
        if (_transaction is null)
        {
            _transaction = Open().BeginTransaction();
            _transactionOwner = transactionUid;
        }

        return transactionUid;
    }

    public void CommitTransaction(Guid transactionUid) => EndTransaction(transactionUid, commit: true);

    public void RollbackTransaction(Guid transactionUid) => EndTransaction(transactionUid, commit: false);

    private void EndTransaction(Guid transactionUid, bool commit)
    {
        if (_transaction is null || transactionUid != _transactionOwner)
        {
            return;
        }

        if (commit)
        {
            _transaction.Commit();
        }
        else
        {
            _transaction.Rollback();
        }

        _transaction.Dispose();
        _transaction = null;
    }

    public Guid StartDbSession() => Guid.NewGuid();

    public void SetSessionContext(string key, object? value) => _sessionContext[key] = value;

    public void CloseDbSession(Guid session) => _sessionContext.Clear();

    public void Dispose()
    {
        _transaction?.Dispose();
        _connection?.Dispose();
        GC.SuppressFinalize(this);
    }

    #endregion
}
