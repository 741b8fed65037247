namespace Lordaren.InfraElevage.Ref.DBEntities;

/// <summary>
/// Entité mappée sur la table ORGANISME
/// </summary>
public class OrganismeEntity
{
    #region  Colonnes de la table

    /// <summary>
    /// Identifiant de l'organisme
    /// <para>= IDORGANISME</para>
    /// </summary>
    public string IdOrganisme { get; set; } = null!;

    /// <summary>
    /// Libellé court de l'organisme
    /// <para>= LIBELLECOURT</para>
    /// </summary>
    public string LibelleCourt { get; set; } = null!;

    /// <summary>
    /// Libellé long de l'organisme
    /// <para>= LIBELLELONG</para>
    /// </summary>
    public string LibelleLong { get; set; } = null!;

    /// <summary>
    /// Indique s'il s'agit d'un compte externe ou interne
    /// <para>= ESTEXTERNE</para>
    /// </summary>
    public bool EstExterne { get; set; } = false;

    /// <summary>
    /// Dénomination officielle de l'organisme
    /// <para>= DENOMINATION</para>
    /// </summary>
    public string Denomination { get; set; } = null!;

    /// <summary>
    /// Première ligne d'adresse
    /// <para>= ADRESSE1</para>
    /// </summary>
    public string Adresse1 { get; set; } = null!;

    /// <summary>
    /// Deuxième ligne d'adresse
    /// <para>= ADRESSE2</para>
    /// </summary>
    public string Adresse2 { get; set; } = null!;

    /// <summary>
    /// Code postal
    /// <para>= CPOSTAL</para>
    /// </summary>
    public string CPostal { get; set; } = null!;

    /// <summary>
    /// Ville
    /// <para>= VILLE</para>
    /// </summary>
    public string Ville { get; set; } = null!;

    /// <summary>
    /// Téléphone
    /// <para>= TELEPHONE</para>
    /// </summary>
    public string Telephone { get; set; } = null!;

    /// <summary>
    /// Fax
    /// <para>= FAX</para>
    /// </summary>
    public string Fax { get; set; } = null!;

    /// <summary>
    /// Mail
    /// <para>= MAIL</para>
    /// </summary>
    public string Mail { get; set; } = null!;

    /// <summary>
    /// Date de début de validation de la fiche de l'organisme
    /// <para>= DTDVALID</para>
    /// </summary>
    public DateTime DtDebValidite { get; set; }

    /// <summary>
    /// Date de fin de validation de la fiche de l'organisme
    /// <para>= DTFVALID</para>
    /// </summary>
    public DateTime? DtFinValidite { get; set; }

    /// <summary>
    /// Code du compte comptable par défaut pour cet organisme
    /// <para>= CDCOMPTABILITE</para>
    /// </summary>
    public string? CdComptabilite { get; set; }

    /// <summary>
    /// Nom en clair de l'identifiant
    /// <para>= NOMSERVICE</para>
    /// </summary>
    public string? NomService { get; set; }

    /// <summary>
    /// En cas de référencement vers un mdile externe (Octa3)
    /// <para>= IDENTIFIANTCHAMBREOCTAGRI</para>
    /// </summary>
    public string? IdentifiantChambreOctagri { get; set; }

    /// <summary>
    /// En cas de référencement vers un mdile externe (Octa3)
    /// <para>= PREFIXESERVICEOCTAGRI</para>
    /// </summary>
    public string? PrefixeServiceOctagri { get; set; }

    /// <summary>
    /// En cas de référencement vers un mdile externe (Octa3)
    /// <para>= SERVICEOCTAGRI</para>
    /// </summary>
    public string? ServiceOctagri { get; set; }

    #endregion
}
