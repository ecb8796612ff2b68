// Stands in for the CMS host: maps query rows onto models by their attributes.
using System.Collections;
using System.Linq.Expressions;
using System.Reflection;

namespace QuaraNo.Orm.Entities
{
	/// <summary>Marks a model's key column (true), or a nested model or list of models (false).</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class EntityProjectorAttribute : Attribute
	{
		public EntityProjectorAttribute(bool key = false) => Key = key;
		public bool Key { get; }
	}

	/// <summary>Maps a property on a column; where several map one property, the lowest Priority with a value wins.</summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public abstract class EntityFieldAttribute : Attribute
	{
		public abstract EntityField Field { get; }
		public int Priority { get; set; }
	}

	public interface IEntityProjector
	{
		IEnumerable<EntityField> Fields { get; }
	}

	public class EntityProjector<T> : IEntityProjector where T : class
	{
		private readonly Shape _root = new(typeof(T));
		private readonly List<(string Owner, PropertyInfo Member, Func<object, RowValues, object> Compute)> _computed = new();

		public static EntityProjector<T> CreateFromModel() => new EntityProjector<T>();

		public IEnumerable<EntityField> Fields => _root.AllFields().Distinct();

		/// <summary>Sets a member from each row of its owner; an indexer in the path stands for every item of that list.</summary>
		public EntityProjector<T> Add<TValue>(Expression<Func<T, TValue>> member, Func<object, RowValues, TValue> compute)
		{
			var names = new List<string>();
			PropertyInfo property = null;
			var expression = member.Body;
			while (expression is not ParameterExpression)
			{
				if (expression is MemberExpression m)
				{
					property ??= (PropertyInfo)m.Member;
					names.Insert(0, m.Member.Name);
					expression = m.Expression;
				}
				else if (expression is MethodCallExpression call)
					expression = call.Object;
				else
					expression = ((UnaryExpression)expression).Operand;
			}
			_computed.Add((string.Join(".", names.Take(names.Count - 1)), property, (o, v) => compute(o, v)));
			return this;
		}

		public List<T> Merge(EntityHelper entityHelper, Query query) =>
			Build(_root, entityHelper.Select(query), "").Cast<T>().ToList();

		private List<object> Build(Shape shape, List<RowValues> rows, string path)
		{
			var result = new List<object>();
			foreach (var group in rows.Where(r => shape.Keys.All(k => r.Get(k) != null)).GroupBy(r => string.Join("\u0001", shape.Keys.Select(k => r.Get(k)))))
			{
				var model = Activator.CreateInstance(shape.Type);
				var first = group.First();
				foreach (var (property, fields) in shape.Columns)
				{
					var value = fields.Select(first.Get).FirstOrDefault(v => v != null);
					property.SetValue(model, Values.ConvertTo(value, property.PropertyType));
				}
				foreach (var (property, nested, isList) in shape.Nested)
				{
					var items = Build(nested, group.ToList(), path.Length == 0 ? property.Name : path + "." + property.Name);
					if (!isList)
					{
						property.SetValue(model, items.FirstOrDefault());
						continue;
					}
					var list = (IList)Activator.CreateInstance(property.PropertyType);
					foreach (var item in items) list.Add(item);
					property.SetValue(model, list);
				}
				foreach (var computed in _computed.Where(c => c.Owner == path))
					computed.Member.SetValue(model, computed.Compute(model, first));
				result.Add(model);
			}
			return result;
		}

		private class Shape
		{
			public readonly Type Type;
			public readonly List<EntityField> Keys = new();
			public readonly List<(PropertyInfo Property, List<EntityField> Fields)> Columns = new();
			public readonly List<(PropertyInfo Property, Shape Shape, bool IsList)> Nested = new();

			public Shape(Type type)
			{
				Type = type;
				foreach (var property in type.GetProperties().Where(p => p.CanWrite))
				{
					var fields = property.GetCustomAttributes(typeof(EntityFieldAttribute), false).Cast<EntityFieldAttribute>()
						.OrderBy(a => a.Priority).Select(a => a.Field).ToList();
					var projector = (EntityProjectorAttribute)property.GetCustomAttributes(typeof(EntityProjectorAttribute), false).FirstOrDefault();
					if (fields.Count > 0)
					{
						Columns.Add((property, fields));
						if (projector?.Key == true) Keys.Add(fields[0]);
					}
					else if (projector != null)
					{
						var isList = property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(List<>);
						Nested.Add((property, new Shape(isList ? property.PropertyType.GetGenericArguments()[0] : property.PropertyType), isList));
					}
				}
			}

			public IEnumerable<EntityField> AllFields() => Columns.SelectMany(c => c.Fields).Concat(Nested.SelectMany(n => n.Shape.AllFields()));
		}
	}
}
