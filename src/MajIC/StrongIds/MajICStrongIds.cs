namespace Lordaren.InfraElevage.MajIC.StrongIds;

/// <summary>Identifiant d'un élément.</summary>
public sealed record ElementId(int EId);

/// <summary>Identifiant d'une instruction.</summary>
public sealed record InstructionId(int IId);

/// <summary>Identifiant d'une table.</summary>
public sealed record TableId(int TId);

/// <summary>Identifiant d'un programme : un code donné par l'appelant.</summary>
public sealed record ProgrammeId(string PId);

/// <summary>Identifiant d'une association entre un programme et un élément.</summary>
public sealed record ProgElementId(ProgrammeId ProgId, ElementId ElemId);
