// Stands in for the CMS host's common library: type lookup, method-output cache, small extensions.
using System.Reflection;
using QuaraNo.Orm;

namespace QuaraNo.Common
{
	public static class TypeResolveHelper
	{
		/// <summary>The concrete types of the loaded assemblies that can be assigned to T.</summary>
		public static List<Type> ResolveAssignableFrom<T>() =>
			LoadedTypes().Where(t => typeof(T).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract).ToList();

		/// <summary>The loaded type of that full name, or null.</summary>
		public static Type Resolve(string typeName) => LoadedTypes().FirstOrDefault(t => t.FullName == typeName);

		private static IEnumerable<Type> LoadedTypes() => AppDomain.CurrentDomain.GetAssemblies()
			.Where(a => !a.IsDynamic)
			.SelectMany(a =>
			{
				try { return a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
			});
	}
}

namespace QuaraNo.Common.Caching
{
	public interface ICacheControl
	{
		void ForceUpdate();
	}

	/// <summary>Builds a value once and serves it until ForceUpdate or until the newest value of a dependency column changes.</summary>
	public class CacheMethodOutput<T> : ICacheControl
	{
		private readonly object _lock = new();
		private bool _built;
		private T _value;
		private object[] _stamps;

		public EntityField[] Dependencies { get; set; } = [];

		public T GetObject(Func<T> build)
		{
			lock (_lock)
			{
				if (!_built || !Stamps().SequenceEqual(_stamps))
				{
					_value = build();
					_stamps = Stamps();
					_built = true;
				}
				return _value;
			}
		}

		public void ForceUpdate()
		{
			lock (_lock) _built = false;
		}

		private object[] Stamps() => Dependencies.Select(MemoryDatabase.Newest).ToArray();
	}
}

namespace QuaraNo.Common.Extensions
{
	public static class CollectionExtensions
	{
		public static List<T> AddNotNull<T>(this List<T> list, T item) where T : class
		{
			if (item != null) list.Add(item);
			return list;
		}

		public static bool IsEmpty<T>(this IEnumerable<T> items) => items == null || !items.Any();
	}
}

namespace QuaraNo.Common.Imaging
{
	public enum ThumbnailScaling
	{
		Shrink
	}
}
