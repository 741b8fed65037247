using GallaTor.Core.Identifiers;

namespace Lordaren.InfraElevage.Process.StrongIds;

/// <summary>Identifiant d'un job.</summary>
public sealed record JobId(Guid JId) : GuidId;

/// <summary>Identifiant d'un type de job, donné par l'appelant.</summary>
public sealed record JobTypeId(int JtId) : IntId;

/// <summary>Identifiant d'une planification de job.</summary>
public sealed record JobScheduleId(int JsId) : IntId;

/// <summary>Identifiant d'un client coureur de jobs.</summary>
public sealed record JobRunnerId(Guid Id) : GuidId;
