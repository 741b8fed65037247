// Stand-in for GallaTor.Domain.Repositories.BaseRepository and GallaTor.Data.Repositories (the Dapper repository bases and their services of the GallaTor framework).
using GallaTor.Data;
using GallaTor.Data.SqlServer;
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Models;
using GallaTor.Domain.Repositories;
using GallaTor.Mapping;
using GallaTor.Data.Repositories;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace GallaTor.Domain.Repositories
{
    /// <summary>
    /// Base des repositories : services, worker de la base et nom SQL de la table.
    /// </summary>
    public abstract class BaseRepository : IDapperDbTransaction
    {
        private readonly HashSet<string> _tableNames = [];

        protected BaseRepository(IRepositoryServicesAggregate services, string databaseName, string tableName)
        {
            ServiceProvider = services.ServiceProvider;
            Mapper = services.Mapper;
            Logger = services.LoggerFactory.CreateLogger(GetType());
            DB = services.GetWorker(databaseName);
            _tableNames.Add(tableName);
            SqlTableName = BuildDbObjectName(tableName);
        }

        protected IServiceProvider ServiceProvider { get; }
        protected Mapper Mapper { get; }
        protected ILogger Logger { get; }
        protected SqlServerDapperWorker DB { get; }

        /// <summary>Le nom SQL de la table du repository, par exemple [auth].[USERS].</summary>
        protected string SqlTableName { get; }

        /// <summary>"auth.ROLES" devient [auth].[ROLES].</summary>
        protected static string BuildDbObjectName(string name)
            => string.Join(".", name.Split('.').Select(part => $"[{part.Trim('[', ']')}]"));

        /// <summary>Remplace dans le SQL les noms de tables connus du repository par leur nom SQL.</summary>
        protected string RewriteSqlTableName(string sql)
            => _tableNames.Aggregate(sql, (text, table) => text.Replace(table, BuildDbObjectName(table)));

        /// <summary>Le mapping d'une autre table, dont le SQL passe par RewriteSqlTableName.</summary>
        protected TableMapping<TModel, TModelKey> GetTableMapping<TModel, TModelKey>(string tableName) where TModelKey : IModelKey
        {
            _tableNames.Add(tableName);
            return new(tableName);
        }

        protected static int BoolToBit(bool value) => value ? 1 : 0;

        public Guid BeginTransaction() => DB.BeginTransaction();

        public void CommitTransaction(Guid transactionUid) => DB.CommitTransaction(transactionUid);

        public void RollbackTransaction(Guid transactionUid) => DB.RollbackTransaction(transactionUid);
    }
}

namespace GallaTor.Data.Repositories
{
    /// <summary>Services communs aux repositories.</summary>
    public interface IRepositoryServicesAggregate
    {
        IServiceProvider ServiceProvider { get; }
        Mapper Mapper { get; }
        ILoggerFactory LoggerFactory { get; }

        /// <summary>Le worker de la base nommée, un par portée de DI.</summary>
        SqlServerDapperWorker GetWorker(string databaseName);
    }

    /// <summary>Les services d'une portée de DI ; les workers y sont enregistrés par nom de base.</summary>
    public sealed class RepositoryServicesAggregate(IServiceProvider serviceProvider, Mapper mapper, ILoggerFactory loggerFactory) : IRepositoryServicesAggregate
    {
        public IServiceProvider ServiceProvider => serviceProvider;
        public Mapper Mapper => mapper;
        public ILoggerFactory LoggerFactory => loggerFactory;
        public SqlServerDapperWorker GetWorker(string databaseName) => serviceProvider.GetRequiredKeyedService<SqlServerDapperWorker>(databaseName);
    }

    /// <summary>Lecture et construction des entités.</summary>
    public abstract class RootReadOnlyRepository<TEntity, TEntityId, TModel, TModelKey> : BaseRepository
        where TEntity : class
        where TEntityId : class
        where TModel : class
        where TModelKey : class, IModelKey
    {
        protected RootReadOnlyRepository(IRepositoryServicesAggregate services, string databaseName, string tableName)
            : this(services, databaseName, true, tableName) { }

        /// <param name="declareBaseMapping">Faux : pas de TableMapper pour le modèle (vue ou jointure).</param>
        protected RootReadOnlyRepository(IRepositoryServicesAggregate services, string databaseName, bool declareBaseMapping, string tableName)
            : base(services, databaseName, tableName)
        {
            if (declareBaseMapping)
            {
                TableMapper = new TableMapping<TModel, TModelKey>(SqlTableName);
            }
        }

        protected TableMapping<TModel, TModelKey> TableMapper { get; } = null!;

        /// <summary>L'entité d'un modèle typé ou d'une ligne dynamique ; null donne null.</summary>
        protected TEntity? BuildEntity(object? source) => (TEntity?)EntityBuilder.Build(Mapper, typeof(TEntity), source, typeof(TModelKey));

        protected List<TEntity> BuildEntities(IEnumerable<object?> sources) => sources.Select(s => BuildEntity(s)!).ToList();

        /// <summary>Entités d'un autre type que celui du repository.</summary>
        protected List<T> BuildOtherEntities<T>(IEnumerable<object?> sources) where T : class
            => sources.Select(s => (T)EntityBuilder.Build(Mapper, typeof(T), s, null)!).ToList();

        protected async Task<TEntity?> InternalGetByIdAsync(TEntityId id, CancellationToken cancellationToken)
        {
            var query = TableMapper.GetSelectById(Mapper.Map<TModelKey>(id));
            return BuildEntity(await DB.QuerySingleOrDefaultAsync<TModel>(query.SqlText, query.QueryParameters, cancellationToken: cancellationToken));
        }

        protected async Task<IReadOnlyCollection<TEntity>> InternalGetAllAsync(CancellationToken cancellationToken)
        {
            var query = TableMapper.GetSelectAll();
            return BuildEntities(await DB.QueryAsync<TModel>(query.SqlText, query.QueryParameters, cancellationToken: cancellationToken));
        }
    }

    /// <summary>Écritures sans utilisateur ; un utilisateur "UserID" du contexte de session renseigne le suivi.</summary>
    public abstract class RootUpdatableRepository<TEntity, TEntityId, TModel, TModelKey> : RootReadOnlyRepository<TEntity, TEntityId, TModel, TModelKey>
        where TEntity : class
        where TEntityId : class
        where TModel : class
        where TModelKey : class, IModelKey
    {
        protected RootUpdatableRepository(IRepositoryServicesAggregate services, string databaseName, string tableName)
            : base(services, databaseName, tableName) { }

        protected async Task<bool> InternalInsertAsync(TEntity entity, CancellationToken cancellationToken)
            => await InsertRowAsync(entity, false, null, cancellationToken) is not null;

        protected async Task<TEntityId?> InternalInsertGetKeyAsync(TEntity entity, CancellationToken cancellationToken)
            => KeyOf(await InsertRowAsync(entity, false, null, cancellationToken));

        protected async Task<TEntity?> InternalInsertGetEntityAsync(TEntity entity, CancellationToken cancellationToken)
            => BuildEntity(await InsertRowAsync(entity, false, null, cancellationToken));

        protected async Task<bool> InternalInsertWithPkAsync(TEntity entity, CancellationToken cancellationToken)
            => await InsertRowAsync(entity, true, null, cancellationToken) is not null;

        protected async Task<TEntity?> InternalInsertGetEntityWithPkAsync(TEntity entity, CancellationToken cancellationToken)
            => BuildEntity(await InsertRowAsync(entity, true, null, cancellationToken));

        protected Task<bool> InternalUpdateAsync(TEntity entity, CancellationToken cancellationToken)
            => UpdateRowAsync(entity, null, cancellationToken);

        protected Task<TEntity?> InternalUpdateGetEntityAsync(TEntity entity, CancellationToken cancellationToken)
            => UpdateRowGetEntityAsync(entity, null, cancellationToken);

        protected async Task<bool> InternalDeleteAsync(TEntityId id, CancellationToken cancellationToken)
        {
            var query = TableMapper.GetDelete(Mapper.Map<TModelKey>(id));
            return await DB.ExecuteAsync(query.SqlText, query.QueryParameters, cancellationToken: cancellationToken) > 0;
        }

        /// <summary>Insère le modèle de l'entité et rend la ligne insérée.</summary>
        private protected async Task<object?> InsertRowAsync(TEntity entity, bool withPk, UserId? userId, CancellationToken cancellationToken)
        {
            var model = Mapper.Map<TModel>(entity);
            var user = userId?.UsrId ?? DB.SessionContext.GetValueOrDefault("UserID") as int?;
            if (model is IUpdateTrackingModel tracking && user is not null)
            {
                tracking.UCre = tracking.UMaj = user.Value;
                tracking.DCre = tracking.DMaj = DateTime.Now;
            }

            var query = TableMapper.GetInsert(model, withPk);
            return await DB.QuerySingleOrDefaultAsync(query.SqlText, query.QueryParameters, cancellationToken: cancellationToken);
        }

        /// <summary>Met à jour la ligne de l'entité ; avec un utilisateur, UMaj et DMaj changent.</summary>
        private protected async Task<bool> UpdateRowAsync(TEntity entity, UserId? userId, CancellationToken cancellationToken)
        {
            var model = Mapper.Map<TModel>(entity);
            if (model is IUpdateTrackingModel tracking && userId is not null)
            {
                tracking.UMaj = userId.UsrId;
                tracking.DMaj = DateTime.Now;
            }

            var query = TableMapper.GetUpdate(model);
            return await DB.ExecuteAsync(query.SqlText, query.QueryParameters, cancellationToken: cancellationToken) > 0;
        }

        private protected async Task<TEntity?> UpdateRowGetEntityAsync(TEntity entity, UserId? userId, CancellationToken cancellationToken)
            => await UpdateRowAsync(entity, userId, cancellationToken)
                   ? await InternalGetByIdAsync(Mapper.Map<TEntityId>(Mapper.Map<TModel>(entity)), cancellationToken)
                   : null;

        private protected TEntityId? KeyOf(object? row)
            => row is null ? null : Mapper.Map<TEntityId>(EntityBuilder.Create<TModelKey>((IDictionary<string, object?>)row));
    }

    /// <summary>Écritures par un utilisateur : suivi de création et de mise à jour.</summary>
    public abstract class RootUpdatableWithUserRepository<TEntity, TEntityId, TModel, TModelKey> : RootUpdatableRepository<TEntity, TEntityId, TModel, TModelKey>
        where TEntity : class
        where TEntityId : class
        where TModel : class
        where TModelKey : class, IModelKey
    {
        protected RootUpdatableWithUserRepository(IRepositoryServicesAggregate services, string databaseName, string tableName)
            : base(services, databaseName, tableName) { }

        protected async Task<bool> InternalInsertAsync(TEntity entity, UserId userId, CancellationToken cancellationToken)
            => await InsertRowAsync(entity, false, userId, cancellationToken) is not null;

        protected async Task<TEntityId?> InternalInsertGetKeyAsync(TEntity entity, UserId userId, CancellationToken cancellationToken)
            => KeyOf(await InsertRowAsync(entity, false, userId, cancellationToken));

        protected async Task<TEntity?> InternalInsertGetEntityAsync(TEntity entity, UserId userId, CancellationToken cancellationToken)
            => BuildEntity(await InsertRowAsync(entity, false, userId, cancellationToken));

        protected async Task<bool> InternalInsertWithPkAsync(TEntity entity, UserId userId, CancellationToken cancellationToken)
            => await InsertRowAsync(entity, true, userId, cancellationToken) is not null;

        protected async Task<TEntity?> InternalInsertGetEntityWithPkAsync(TEntity entity, UserId userId, CancellationToken cancellationToken)
            => BuildEntity(await InsertRowAsync(entity, true, userId, cancellationToken));

        protected Task<bool> InternalUpdateAsync(TEntity entity, UserId userId, CancellationToken cancellationToken)
            => UpdateRowAsync(entity, userId, cancellationToken);

        protected Task<TEntity?> InternalUpdateGetEntityAsync(TEntity entity, UserId userId, CancellationToken cancellationToken)
            => UpdateRowGetEntityAsync(entity, userId, cancellationToken);
    }

    /// <summary>Lecture seule publique (table ou vue).</summary>
    public abstract class BaseSelectOnlyRepository<TEntity, TEntityId, TModel, TModelKey>(IRepositoryServicesAggregate services, string databaseName, string tableName)
        : RootReadOnlyRepository<TEntity, TEntityId, TModel, TModelKey>(services, databaseName, tableName), ISingleGetOperationsRepository<TEntity, TEntityId>
        where TEntity : class
        where TEntityId : class
        where TModel : class
        where TModelKey : class, IModelKey
    {
        public Task<TEntity?> GetByIdAsync(TEntityId id, CancellationToken cancellationToken) => InternalGetByIdAsync(id, cancellationToken);
        public Task<IReadOnlyCollection<TEntity>> GetAllAsync(CancellationToken cancellationToken) => InternalGetAllAsync(cancellationToken);
    }

    /// <summary>CRUD public, la clé étant donnée par la base.</summary>
    public abstract class BaseCrudRepository<TEntity, TEntityId, TModel, TModelKey>(IRepositoryServicesAggregate services, string databaseName, string tableName)
        : RootUpdatableRepository<TEntity, TEntityId, TModel, TModelKey>(services, databaseName, tableName), ICrudRepository<TEntity, TEntityId>
        where TEntity : class
        where TEntityId : class
        where TModel : class
        where TModelKey : class, IModelKey
    {
        public Task<TEntity?> GetByIdAsync(TEntityId id, CancellationToken cancellationToken) => InternalGetByIdAsync(id, cancellationToken);
        public Task<IReadOnlyCollection<TEntity>> GetAllAsync(CancellationToken cancellationToken) => InternalGetAllAsync(cancellationToken);
        public Task<bool> InsertAsync(TEntity entity, CancellationToken cancellationToken) => InternalInsertAsync(entity, cancellationToken);
        public Task<TEntityId?> InsertGetKeyAsync(TEntity entity, CancellationToken cancellationToken) => InternalInsertGetKeyAsync(entity, cancellationToken);
        public Task<TEntity?> InsertGetEntityAsync(TEntity entity, CancellationToken cancellationToken) => InternalInsertGetEntityAsync(entity, cancellationToken);
        public Task<bool> UpdateAsync(TEntity entity, CancellationToken cancellationToken) => InternalUpdateAsync(entity, cancellationToken);
        public Task<TEntity?> UpdateGetEntityAsync(TEntity entity, CancellationToken cancellationToken) => InternalUpdateGetEntityAsync(entity, cancellationToken);
        public Task<bool> DeleteAsync(TEntityId id, CancellationToken cancellationToken) => InternalDeleteAsync(id, cancellationToken);
    }

    /// <summary>CRUD public, la clé venant avec l'entité.</summary>
    public abstract class BaseCrudWithPkRepository<TEntity, TEntityId, TModel, TModelKey>(IRepositoryServicesAggregate services, string databaseName, string tableName)
        : RootUpdatableRepository<TEntity, TEntityId, TModel, TModelKey>(services, databaseName, tableName),
          ISingleGetOperationsRepository<TEntity, TEntityId>, IDataInsertWithPk<TEntity>, IDataUpdate<TEntity>, IDataDelete<TEntityId>
        where TEntity : class
        where TEntityId : class
        where TModel : class
        where TModelKey : class, IModelKey
    {
        public Task<TEntity?> GetByIdAsync(TEntityId id, CancellationToken cancellationToken) => InternalGetByIdAsync(id, cancellationToken);
        public Task<IReadOnlyCollection<TEntity>> GetAllAsync(CancellationToken cancellationToken) => InternalGetAllAsync(cancellationToken);
        public Task<bool> InsertWithPkAsync(TEntity entity, CancellationToken cancellationToken) => InternalInsertWithPkAsync(entity, cancellationToken);
        public Task<TEntity?> InsertGetEntityWithPkAsync(TEntity entity, CancellationToken cancellationToken) => InternalInsertGetEntityWithPkAsync(entity, cancellationToken);
        public Task<bool> UpdateAsync(TEntity entity, CancellationToken cancellationToken) => InternalUpdateAsync(entity, cancellationToken);
        public Task<TEntity?> UpdateGetEntityAsync(TEntity entity, CancellationToken cancellationToken) => InternalUpdateGetEntityAsync(entity, cancellationToken);
        public Task<bool> DeleteAsync(TEntityId id, CancellationToken cancellationToken) => InternalDeleteAsync(id, cancellationToken);
    }

    /// <summary>CRUD public par un utilisateur, la clé étant donnée par la base.</summary>
    public abstract class BaseCrudWithUserRepository<TEntity, TEntityId, TModel, TModelKey>(IRepositoryServicesAggregate services, string databaseName, string tableName)
        : RootUpdatableWithUserRepository<TEntity, TEntityId, TModel, TModelKey>(services, databaseName, tableName), ICrudWithUserRepository<TEntity, TEntityId>
        where TEntity : class
        where TEntityId : class
        where TModel : class
        where TModelKey : class, IModelKey
    {
        public Task<TEntity?> GetByIdAsync(TEntityId id, CancellationToken cancellationToken) => InternalGetByIdAsync(id, cancellationToken);
        public Task<IReadOnlyCollection<TEntity>> GetAllAsync(CancellationToken cancellationToken) => InternalGetAllAsync(cancellationToken);
        public Task<bool> InsertAsync(TEntity entity, UserId userId, CancellationToken cancellationToken) => InternalInsertAsync(entity, userId, cancellationToken);
        public Task<TEntityId?> InsertGetKeyAsync(TEntity entity, UserId userId, CancellationToken cancellationToken) => InternalInsertGetKeyAsync(entity, userId, cancellationToken);
        public Task<TEntity?> InsertGetEntityAsync(TEntity entity, UserId userId, CancellationToken cancellationToken) => InternalInsertGetEntityAsync(entity, userId, cancellationToken);
        public Task<bool> UpdateAsync(TEntity entity, UserId userId, CancellationToken cancellationToken) => InternalUpdateAsync(entity, userId, cancellationToken);
        public Task<TEntity?> UpdateGetEntityAsync(TEntity entity, UserId userId, CancellationToken cancellationToken) => InternalUpdateGetEntityAsync(entity, userId, cancellationToken);
        public Task<bool> DeleteAsync(TEntityId id, CancellationToken cancellationToken) => InternalDeleteAsync(id, cancellationToken);
    }

    /// <summary>CRUD public par un utilisateur, la clé venant avec l'entité.</summary>
    public abstract class BaseCrudWithPkAndUserRepository<TEntity, TEntityId, TModel, TModelKey>(IRepositoryServicesAggregate services, string databaseName, string tableName)
        : RootUpdatableWithUserRepository<TEntity, TEntityId, TModel, TModelKey>(services, databaseName, tableName),
          ISingleGetOperationsRepository<TEntity, TEntityId>, IDataInsertWithPkAndUser<TEntity>, IDataUpdateWithUser<TEntity>, IDataDelete<TEntityId>
        where TEntity : class
        where TEntityId : class
        where TModel : class
        where TModelKey : class, IModelKey
    {
        public Task<TEntity?> GetByIdAsync(TEntityId id, CancellationToken cancellationToken) => InternalGetByIdAsync(id, cancellationToken);
        public Task<IReadOnlyCollection<TEntity>> GetAllAsync(CancellationToken cancellationToken) => InternalGetAllAsync(cancellationToken);
        public Task<bool> InsertWithPkAsync(TEntity entity, UserId userId, CancellationToken cancellationToken) => InternalInsertWithPkAsync(entity, userId, cancellationToken);
        public Task<TEntity?> InsertGetEntityWithPkAsync(TEntity entity, UserId userId, CancellationToken cancellationToken) => InternalInsertGetEntityWithPkAsync(entity, userId, cancellationToken);
        public Task<bool> UpdateAsync(TEntity entity, UserId userId, CancellationToken cancellationToken) => InternalUpdateAsync(entity, userId, cancellationToken);
        public Task<TEntity?> UpdateGetEntityAsync(TEntity entity, UserId userId, CancellationToken cancellationToken) => InternalUpdateGetEntityAsync(entity, userId, cancellationToken);
        public Task<bool> DeleteAsync(TEntityId id, CancellationToken cancellationToken) => InternalDeleteAsync(id, cancellationToken);
    }
}
