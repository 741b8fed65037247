// Stand-in for GallaTor.Domain.Repositories (the CRUD contracts of the GallaTor framework's repositories).
using GallaTor.Domain.Authorization.StrongIds;

namespace GallaTor.Domain.Repositories;

/// <summary>Lecture d'une entité par sa clé et de toutes les entités.</summary>
public interface ISingleGetOperationsRepository<TEntity, TEntityId>
{
    Task<TEntity?> GetByIdAsync(TEntityId id, CancellationToken cancellationToken);
    Task<IReadOnlyCollection<TEntity>> GetAllAsync(CancellationToken cancellationToken);
}

/// <summary>Insertion, la clé étant donnée par la base.</summary>
public interface IDataInsert<TEntity, TEntityId>
{
    Task<bool> InsertAsync(TEntity entity, CancellationToken cancellationToken);
    Task<TEntityId?> InsertGetKeyAsync(TEntity entity, CancellationToken cancellationToken);
    Task<TEntity?> InsertGetEntityAsync(TEntity entity, CancellationToken cancellationToken);
}

/// <summary>Insertion par un utilisateur, la clé étant donnée par la base.</summary>
public interface IDataInsertWithUser<TEntity, TEntityId>
{
    Task<bool> InsertAsync(TEntity entity, UserId userId, CancellationToken cancellationToken);
    Task<TEntityId?> InsertGetKeyAsync(TEntity entity, UserId userId, CancellationToken cancellationToken);
    Task<TEntity?> InsertGetEntityAsync(TEntity entity, UserId userId, CancellationToken cancellationToken);
}

/// <summary>Insertion, la clé venant avec l'entité.</summary>
public interface IDataInsertWithPk<TEntity>
{
    Task<bool> InsertWithPkAsync(TEntity entity, CancellationToken cancellationToken);
    Task<TEntity?> InsertGetEntityWithPkAsync(TEntity entity, CancellationToken cancellationToken);
}

/// <summary>Insertion par un utilisateur, la clé venant avec l'entité.</summary>
public interface IDataInsertWithPkAndUser<TEntity>
{
    Task<bool> InsertWithPkAsync(TEntity entity, UserId userId, CancellationToken cancellationToken);
    Task<TEntity?> InsertGetEntityWithPkAsync(TEntity entity, UserId userId, CancellationToken cancellationToken);
}

/// <summary>Mise à jour.</summary>
public interface IDataUpdate<TEntity>
{
    Task<bool> UpdateAsync(TEntity entity, CancellationToken cancellationToken);
    Task<TEntity?> UpdateGetEntityAsync(TEntity entity, CancellationToken cancellationToken);
}

/// <summary>Mise à jour par un utilisateur.</summary>
public interface IDataUpdateWithUser<TEntity>
{
    Task<bool> UpdateAsync(TEntity entity, UserId userId, CancellationToken cancellationToken);
    Task<TEntity?> UpdateGetEntityAsync(TEntity entity, UserId userId, CancellationToken cancellationToken);
}

/// <summary>Suppression par la clé.</summary>
public interface IDataDelete<TEntityId>
{
    Task<bool> DeleteAsync(TEntityId id, CancellationToken cancellationToken);
}

/// <summary>Lecture, insertion, mise à jour et suppression.</summary>
public interface ICrudRepository<TEntity, TEntityId> :
    ISingleGetOperationsRepository<TEntity, TEntityId>, IDataInsert<TEntity, TEntityId>, IDataUpdate<TEntity>, IDataDelete<TEntityId>;

/// <summary>Lecture, insertion, mise à jour et suppression par un utilisateur.</summary>
public interface ICrudWithUserRepository<TEntity, TEntityId> :
    ISingleGetOperationsRepository<TEntity, TEntityId>, IDataInsertWithUser<TEntity, TEntityId>, IDataUpdateWithUser<TEntity>, IDataDelete<TEntityId>;
