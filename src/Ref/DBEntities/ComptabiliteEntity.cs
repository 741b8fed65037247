namespace Lordaren.InfraElevage.Ref.DBEntities;

/// <summary>
/// Entité mappée sur la table COMPTABILITE
/// </summary>
public class ComptabiliteEntity
{
    /// <summary>
    /// Identifiant du compte comptable
    /// <para>= IDCOMPTABILITE</para>
    /// </summary>
    public string IdComptabilite { get; set; } = null!;

    /// <summary>
    /// Libellé du compte comptable
    /// <para>= INTITULE</para>
    /// </summary>
    public string Libelle { get; set; } = null!;

    /// <summary>
    /// Groupe du compte comptable
    /// <para>= GROUPE</para>
    /// </summary>
    public string Groupe { get; set; } = null!;

    /// <summary>
    /// Date de début de validation du compte comptable
    /// <para>= DTDVALID</para>
    /// </summary>
    public DateTime DtDebValidite { get; set; }

    /// <summary>
    /// Date de fin de validation du compte comptable
    /// <para>= DTFVALID</para>
    /// </summary>
    public DateTime? DtFinValidite { get; set; }
}
