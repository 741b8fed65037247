/*
 * Turns a Ressource data model into a RessourceEntity for storage, and only in that direction,
 * because the profile is built in MapBackOnly mode and ProcessMap throws NotSupportedException.
 * The Id falls back to 0 when absent, the application reference is reduced to its AppId, and code
 * and label are copied.
 */
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.DataModels.Helpers;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Auth.Entities;

namespace Lordaren.InfraElevage.Auth.Mappings;

public sealed class RessourceEntityProfile : MappingProfile<RessourceEntity, Ressource>
{
    public RessourceEntityProfile() : base(ProfileMode.MapBackOnly) { }

    protected override Ressource ProcessMap(IMapper mapper, RessourceEntity src) => throw new NotSupportedException();

    /// <summary>
    /// ApplicationId is read with no null check, unlike Id, so the Ressource must already carry it.
    /// </summary>
    protected override RessourceEntity ProcessMapBack(IMapper mapper, Ressource src)
    {
        // Gestion de l'ID que l'on déclare sur base 0 s'il n'est pas initialisé
        int id;
        if (src.Id != null)
        {
            id = src.Id.RessId;
        }
        else
        {
            id = 0;
        }

        // Mapping
        return new RessourceEntity
        {
            Id = id,
            ApplicationId = src.ApplicationId.AppId,
            Code = src.Code,
            Libelle = src.Libelle
        };
    }
}
