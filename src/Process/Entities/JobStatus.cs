namespace Lordaren.InfraElevage.Process.Entities;

/// <summary>État d'un job : en attente, démarré, ou terminé avec l'un des résultats.</summary>
public enum JobStatus
{
    Unassigned,
    Started,
    Success,
    Failed,
    Aborted,
    Canceled
}

/// <summary>Résultat d'un job terminé, enregistré par sa valeur entière.</summary>
public enum JobResultCode
{
    Success,
    Failed,
    Aborted,
    Canceled
}
