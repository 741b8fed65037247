/*
 * Converts an Application domain entity into the flat ApplicationModel, in that direction only.
 * The base is built in map-back-only mode, and the forward method throws.
 */
using GallaTor.Mapping;
using GallaTor.Domain.Authorization;
using GallaTor.Domain.Authorization.StrongIds;
using Lordaren.Authentication.Entities;
using Lordaren.InfraElevage.Auth.Models;
using System;

namespace Lordaren.InfraElevage.Auth.Mappings
{
    public sealed class ApplicationModelProfile : MappingProfile<
        ApplicationModel,
        Application>
    {
        public ApplicationModelProfile() : base(ProfileMode.MapBackOnly)
        {
        }

        protected override Application InternalMap(ApplicationModel src)
        {
            // Any model-to-entity call ends here with NotSupportedException.
            throw new NotSupportedException();
        }

        protected override ApplicationModel InternalMapBack(Application src)
        {
            // Stays 0 when the entity's Id is null. Otherwise it takes the integer AppId inside
            // the strong identifier.
            var id = 0;

            if (src.Id != null)
            {
                id = src.Id.AppId;
            }

            return new ApplicationModel()
            {
                Id = id,
                Nom = src.Nom,
                Code = src.Code
            };
        }
    }
}
