// Stand-in for GallaTor.Mapping (mapping profiles, mapper and entity builder of the GallaTor framework).
using System.Collections;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Reflection;
using GallaTor.Domain.Entities;
using GallaTor.Domain.Models;

namespace GallaTor.Mapping;

/// <summary>Sens de mapping déclarés par un profil.</summary>
public enum ProfileMode
{
    Standard,
    Bidirectional,
    BidirectionalStrict,
    TwoWay,
    MapBackOnly
}

/// <summary>Profil de mapping, sans ses types.</summary>
public abstract class MappingProfile
{
    /// <param name="mode">Sens déclarés ; le mapper appelle le sens demandé, le profil refuse ceux qu'il n'a pas.</param>
    protected MappingProfile(ProfileMode mode) { }

    /// <summary>Le mapper qui a chargé le profil.</summary>
    protected internal Mapper Mapper { get; internal set; } = null!;

    internal abstract Type SourceType { get; }

    internal abstract Type DestinationType { get; }

    internal abstract object MapObject(object source);

    internal abstract object MapBackObject(object destination);
}

/// <summary>Profil de mapping d'un modèle (ou d'une clé de modèle) vers une entité (ou un identifiant).</summary>
public abstract class MappingProfile<TSource, TDestination> : MappingProfile
    where TSource : notnull
    where TDestination : notnull
{
    protected MappingProfile(ProfileMode mode) : base(mode) { }

    internal override Type SourceType => typeof(TSource);

    internal override Type DestinationType => typeof(TDestination);

    internal override object MapObject(object source) => InternalMap((TSource)source);

    internal override object MapBackObject(object destination) => InternalMapBack((TDestination)destination);

    protected abstract TDestination InternalMap(TSource src);

    protected abstract TSource InternalMapBack(TDestination src);

    /// <summary>Construit une entité : son Id par le profil de clé, le reste par nom.</summary>
    protected TEntity BuildEntity<TId, TEntity>(TSource source) where TEntity : class
        => (TEntity)EntityBuilder.Build(Mapper, typeof(TEntity), source, null)!;
}

/// <summary>Profil qui recopie aussi les champs de suivi de l'entité dans le modèle.</summary>
public abstract class BaseUpdateTrackingMappingProfile<TSource, TDestination> : MappingProfile<TSource, TDestination>
    where TSource : notnull
    where TDestination : notnull
{
    protected BaseUpdateTrackingMappingProfile(ProfileMode mode) : base(mode) { }

    protected void InternalMapUpdateTrackingFields(IUpdateTrackingEntity entity, IUpdateTrackingModel model)
    {
        model.UMaj = entity.UMaj;
        model.DMaj = entity.DMaj;
        model.UCre = entity.UCre;
        model.DCre = entity.DCre;
    }
}

/// <summary>
/// Mapper : trouve, dans les deux sens, le profil d'une paire de types parmi ceux des assemblages donnés.
/// </summary>
public sealed class Mapper
{
    private readonly List<MappingProfile> _profiles = [];

    public Mapper(params Assembly[] assemblies)
    {
        foreach (var type in assemblies.Append(typeof(Mapper).Assembly).Distinct().SelectMany(a => a.GetTypes()))
        {
            if (!type.IsAbstract && type.IsSubclassOf(typeof(MappingProfile)) && type.GetConstructor(Type.EmptyTypes) is not null)
            {
                var profile = (MappingProfile)Activator.CreateInstance(type)!;
                profile.Mapper = this;
                _profiles.Add(profile);
            }
        }
    }

    public TDestination Map<TDestination>(object source) => (TDestination)Map(source, typeof(TDestination));

    public List<TDestination> MapList<TDestination>(IEnumerable sources)
        => sources.Cast<object>().Select(Map<TDestination>).ToList();

    internal object Map(object source, Type destinationType)
    {
        var sourceType = source.GetType();
        var profile = Closest(p => p.DestinationType == destinationType && p.SourceType.IsAssignableFrom(sourceType), p => p.SourceType);
        if (profile is not null)
        {
            return profile.MapObject(source);
        }

        profile = Closest(p => p.SourceType == destinationType && p.DestinationType.IsAssignableFrom(sourceType), p => p.DestinationType)
                  ?? throw new InvalidOperationException($"Aucun profil de mapping entre {sourceType.Name} et {destinationType.Name}.");
        return profile.MapBackObject(source);
    }

    /// <summary>Le type de clé de modèle qu'un profil de clé transforme en cet identifiant.</summary>
    internal Type FindModelKeyType(Type idType, Type? sourceType)
        => (Closest(p => p.DestinationType == idType && typeof(IModelKey).IsAssignableFrom(p.SourceType)
                          && (sourceType is null || p.SourceType.IsAssignableFrom(sourceType)), p => p.SourceType)
            ?? throw new InvalidOperationException($"Aucun profil de clé pour {idType.Name}.")).SourceType;

    private MappingProfile? Closest(Func<MappingProfile, bool> match, Func<MappingProfile, Type> type)
        => _profiles.Where(match).OrderByDescending(p => Depth(type(p))).FirstOrDefault();

    private static int Depth(Type type) => type.BaseType is null ? 0 : 1 + Depth(type.BaseType);
}

/// <summary>
/// Construit les entités et remplit les objets depuis un modèle typé ou une ligne dynamique.
/// </summary>
internal static class EntityBuilder
{
    /// <summary>
    /// Nouvelle entité : son Id depuis la clé de modèle par le profil de clé, les autres propriétés
    /// par nom de colonne ([Column] ou nom de la propriété). Une source nulle donne null.
    /// </summary>
    public static object? Build(Mapper mapper, Type entityType, object? source, Type? modelKeyType)
    {
        if (source is null)
        {
            return null;
        }

        var values = ToValues(source);
        var entity = Fill(Activator.CreateInstance(entityType)!, values, "Id");
        var idProperty = entityType.GetProperty("Id");
        if (idProperty is not null)
        {
            var sourceType = source is IDictionary<string, object?> ? null : source.GetType();
            modelKeyType ??= mapper.FindModelKeyType(idProperty.PropertyType, sourceType);
            var key = sourceType is not null && modelKeyType.IsAssignableFrom(sourceType)
                          ? source
                          : Fill(Activator.CreateInstance(modelKeyType)!, values, null);
            idProperty.SetValue(entity, mapper.Map(key, idProperty.PropertyType));
        }

        return entity;
    }

    /// <summary>Un objet de type T rempli par nom depuis une ligne.</summary>
    public static T Create<T>(IDictionary<string, object?> row)
    {
        return (T)Fill(Activator.CreateInstance(typeof(T))!, ToValues(row), null);
    }

    /// <summary>Les valeurs d'une ligne ou d'un objet, par nom sans casse ; de deux colonnes de même nom, la première compte.</summary>
    public static Dictionary<string, object?> ToValues(object source)
    {
        var values = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);
        var pairs = source as IEnumerable<KeyValuePair<string, object?>>
                    ?? source.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0)
                             .Select(p => KeyValuePair.Create(p.Name, p.GetValue(source)));
        foreach (var pair in pairs)
        {
            values.TryAdd(pair.Key, pair.Value);
        }

        return values;
    }

    /// <summary>Convertit une valeur vers un type : nombre, Guid, date, énumération ou identifiant fort.</summary>
    public static object? ConvertTo(object? value, Type type)
    {
        var target = Nullable.GetUnderlyingType(type) ?? type;
        if (value is null or DBNull)
        {
            return null;
        }

        if (target.IsInstanceOfType(value))
        {
            return value;
        }

        if (target.IsEnum)
        {
            return Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }

        if (target == typeof(Guid))
        {
            return Guid.Parse(value.ToString()!);
        }

        if (target == typeof(DateTimeOffset))
        {
            return DateTimeOffset.Parse(value.ToString()!, CultureInfo.InvariantCulture);
        }

        if (target == typeof(DateTime) && value is string text)
        {
            return DateTime.Parse(text, CultureInfo.InvariantCulture);
        }

        if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
        {
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        // Identifiant fort : un constructeur à un paramètre
        var ctor = target.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1)
                   ?? throw new InvalidCastException($"Conversion impossible de {value.GetType().Name} en {target.Name}.");
        return ctor.Invoke([ConvertTo(value, ctor.GetParameters()[0].ParameterType)]);
    }

    private static object Fill(object target, Dictionary<string, object?> values, string? skip)
    {
        foreach (var property in target.GetType().GetProperties())
        {
            var column = property.GetCustomAttribute<ColumnAttribute>()?.Name ?? property.Name;
            if (property.CanWrite && property.Name != skip && values.TryGetValue(column, out var value))
            {
                var converted = ConvertTo(value, property.PropertyType);
                if (converted is not null || !property.PropertyType.IsValueType || Nullable.GetUnderlyingType(property.PropertyType) is not null)
                {
                    property.SetValue(target, converted);
                }
            }
        }

        return target;
    }
}
