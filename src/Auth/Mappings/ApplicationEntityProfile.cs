/*
 * Turns an Application data model into an ApplicationEntity for storage, and only in that
 * direction: the profile is built in MapBackOnly mode and ProcessMap throws NotSupportedException.
 * The Id is unwrapped from its AppId, or set to 0 when absent, and the name and code are copied
 * unchanged.
 */
using GallaTor.Authorization.DataModels;
using GallaTor.Domain.DataModels.Helpers;
using GallaTor.Mapping;
using Lordaren.InfraElevage.Auth.Entities;

namespace Lordaren.InfraElevage.Auth.Mappings;

public sealed class ApplicationEntityProfile : MappingProfile<ApplicationEntity, Application>
{
    public ApplicationEntityProfile() : base(ProfileMode.MapBackOnly) { }

    protected override Application ProcessMap(IMapper mapper, ApplicationEntity src) => throw new NotSupportedException();

    protected override ApplicationEntity ProcessMapBack(IMapper mapper, Application src)
    {
        // Gestion de l'ID que l'on déclare sur base 0 s'il n'est pas initialisé
        int id;
        // Example: an Application with a null Id gives an entity with Id 0, while one whose Id
        // holds AppId 7 gives Id 7.
        if (src.Id != null)
        {
            id = src.Id.AppId;
        }
        else
        {
            id = 0;
        }

        // Mapping
        return new ApplicationEntity
        {
            Id = id,
            Nom = src.Nom,
            Code = src.Code
        };
    }
}
