// Stand-in for GallaTor.Domain.Update (application versions and files of the GallaTor framework).
using GallaTor.Domain.Authorization.StrongIds;
using GallaTor.Domain.Entities;
using GallaTor.Domain.Update.StrongIds;

namespace GallaTor.Domain.Update.StrongIds
{
    public sealed record AppVersionId(int AvId);

    public sealed record AppFileId(int AfId);
}

namespace GallaTor.Domain.Update.Entities
{
    /// <summary>Version publiée d'une application, avec ses fichiers.</summary>
    public class AppVersion : IEntity, IUpdateTrackingEntity
    {
        public AppVersionId? Id { get; set; }
        public ApplicationId? ApplicationId { get; set; }
        public string Version { get; set; } = null!;
        public bool IsRelease { get; set; }
        public DateTimeOffset PublicationDate { get; set; }
        public bool IsAvailable { get; set; }
        public IReadOnlyCollection<AppFile> Files { get; set; } = [];
        public int UMaj { get; set; }
        public DateTime DMaj { get; set; }
        public int UCre { get; set; }
        public DateTime DCre { get; set; }
    }

    /// <summary>Fichier d'une version d'application.</summary>
    public class AppFile : IEntity, IUpdateTrackingEntity
    {
        public AppFileId? Id { get; set; }
        public string CheminRelatif { get; set; } = null!;
        public string NomFichier { get; set; } = null!;
        public string Extension { get; set; } = null!;
        public DateTime DateModif { get; set; }
        public long Taille { get; set; }
        public string Hash { get; set; } = null!;

        /// <summary>Nom du fichier suivi de son extension.</summary>
        public string FileFullName => NomFichier + Extension;

        public int UMaj { get; set; }
        public DateTime DMaj { get; set; }
        public int UCre { get; set; }
        public DateTime DCre { get; set; }
    }
}
