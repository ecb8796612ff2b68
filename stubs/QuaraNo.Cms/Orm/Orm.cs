// Stands in for the CMS host: its ORM, as an in-memory store kept for the life of the process.
using System.Globalization;
using QuaraNo.Orm.Entities;

namespace QuaraNo.Orm
{
	public sealed class Table
	{
		public Table(string name) => Name = name;
		public string Name { get; }
	}

	/// <summary>A column of a table; comparing it builds a condition.</summary>
	public class EntityField
	{
		public EntityField(Table table, string name)
		{
			Table = table;
			Name = name;
		}

		public Table Table { get; }
		public string Name { get; }
		public EntityField Field => this;
		internal string Key => Table.Name + "." + Name;

		public static Condition operator ==(EntityField field, object value) => new Condition(r => Values.Same(r.Get(field), value));
		public static Condition operator !=(EntityField field, object value) => new Condition(r => !Values.Same(r.Get(field), value));
		public static Condition operator ==(EntityField field, EntityField other) => new Condition(r => Values.Same(r.Get(field), r.Get(other)));
		public static Condition operator !=(EntityField field, EntityField other) => new Condition(r => !Values.Same(r.Get(field), r.Get(other)));
		public override bool Equals(object obj) => obj is EntityField f && f.Key == Key;
		public override int GetHashCode() => Key.GetHashCode();
	}

	public sealed class Condition
	{
		private readonly Func<RowValues, bool> _test;
		public Condition(Func<RowValues, bool> test) => _test = test;
		internal bool Test(RowValues row) => _test(row);
		public static Condition operator &(Condition a, Condition b) => new Condition(r => a.Test(r) && b.Test(r));
	}

	/// <summary>One result row: the columns of every table the query joined.</summary>
	public class RowValues
	{
		internal readonly Dictionary<string, object> Columns = new();
		public object Get(EntityField field) => Columns.TryGetValue(field.Key, out var value) ? value : null;
		public T ByField<T>(EntityField field) => (T)Values.ConvertTo(Get(field), typeof(T));
	}

	public enum JoinType
	{
		LeftJoin
	}

	public class Query
	{
		internal Table From;
		internal readonly List<(Table Table, Condition On)> Joins = new();
		internal readonly List<Condition> Conditions = new();
		internal readonly List<EntityField> Orders = new();
		internal readonly List<EntityField> Fields = new();

		public Query SetTable(Table table) { From = table; return this; }
		public Query AddJoin(Table table, JoinType joinType, Condition on) { Joins.Add((table, on)); return this; }
		public Query AddCondition(Condition condition) { Conditions.Add(condition); return this; }
		public Query AddField(EntityField field) { Fields.Add(field); return this; }
		public Query AddOrder(EntityField field) { Orders.Add(field); return this; }

		/// <summary>Selects the projector's columns; rows alike in every selected column are grouped into one.</summary>
		public Query AddGroupingAndFields(IEntityProjector projector)
		{
			Fields.AddRange(projector.Fields);
			return this;
		}
	}

	internal static class Values
	{
		internal static bool Same(object a, object b)
		{
			if (a == null || b == null) return false;
			return Equals(Normalize(a), Normalize(b));
		}

		private static object Normalize(object value) => value switch
		{
			Enum e => System.Convert.ToInt64(e, CultureInfo.InvariantCulture),
			byte or sbyte or short or ushort or int or uint or long => System.Convert.ToInt64(value, CultureInfo.InvariantCulture),
			_ => value
		};

		internal static object ConvertTo(object value, Type type)
		{
			if (value == null) return null;
			var target = Nullable.GetUnderlyingType(type) ?? type;
			if (target.IsInstanceOfType(value)) return value;
			if (target == typeof(string)) return value.ToString();
			if (target.IsEnum) return Enum.ToObject(target, value);
			if (target == typeof(Guid)) return Guid.Parse(value.ToString());
			return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>The tables' rows: one column dictionary per row, with an increasing Id per table.</summary>
	internal static class MemoryDatabase
	{
		internal static readonly object Lock = new();
		private static readonly Dictionary<string, List<Dictionary<string, object>>> Tables = new();
		private static readonly Dictionary<string, uint> LastIds = new();

		internal static List<Dictionary<string, object>> Rows(Table table)
		{
			if (!Tables.TryGetValue(table.Name, out var rows)) Tables[table.Name] = rows = new();
			return rows;
		}

		internal static uint NextId(Table table) => LastIds[table.Name] = LastIds.GetValueOrDefault(table.Name) + 1;

		/// <summary>The highest value a column holds, for cache dependencies.</summary>
		public static object Newest(EntityField field)
		{
			lock (Lock)
			{
				return Rows(field.Table).Select(r => r.GetValueOrDefault(field.Name)).Where(v => v != null).Max();
			}
		}
	}
}

namespace QuaraNo.Orm.Entities
{
	/// <summary>A row of a table, with the columns changed since it was read or saved.</summary>
	public abstract class Entity
	{
		internal readonly Dictionary<string, object> Columns = new();
		private readonly HashSet<string> _changed = new();

		protected Entity(Table table) => Table = table;
		internal Table Table { get; }
		internal uint? RowId => (uint?)Columns.GetValueOrDefault("Id");
		public bool IsDirty => _changed.Count > 0;

		public void SetValue(EntityField field, object value)
		{
			if (Columns.TryGetValue(field.Name, out var old) && Equals(old, value)) return;
			if (old == null && value == null) return;
			Columns[field.Name] = value;
			_changed.Add(field.Name);
		}

		protected T GetValue<T>(EntityField field) => Columns.TryGetValue(field.Name, out var value) && value != null ? (T)value : default;
		internal void Saved() => _changed.Clear();
		public void Save(EntityHelper entityHelper) => entityHelper.Save(this);
	}

	/// <summary>A unit of work on the store. A transaction still open when it is disposed is rolled back.</summary>
	public class EntityHelper : IDisposable
	{
		private List<Action> _undo;

		public static EntityHelper Create() => new EntityHelper();
		public bool InTransaction => _undo != null;

		public EntityHelper Transaction()
		{
			_undo = new List<Action>();
			return this;
		}

		public void Commit() => _undo = null;

		public void Dispose()
		{
			if (_undo == null) return;
			lock (MemoryDatabase.Lock)
			{
				for (var i = _undo.Count - 1; i >= 0; i--) _undo[i]();
			}
			_undo = null;
		}

		public T FetchEntity<T>(Condition condition) where T : Entity, new() => FetchCollection<T>(condition).FirstOrDefault();

		public List<T> FetchCollection<T>(Condition condition) where T : Entity, new()
		{
			var table = new T().Table;
			lock (MemoryDatabase.Lock)
			{
				return Matching(table, condition).Select(row =>
				{
					var entity = new T();
					foreach (var column in row) entity.Columns[column.Key] = column.Value;
					return entity;
				}).ToList();
			}
		}

		public bool Delete(Entity entity)
		{
			lock (MemoryDatabase.Lock)
			{
				var rows = MemoryDatabase.Rows(entity.Table);
				var row = RowOf(rows, entity);
				if (row == null) return false;
				Remove(rows, row);
				return true;
			}
		}

		public int DeleteEntities<T>(Condition condition) where T : Entity, new()
		{
			var table = new T().Table;
			lock (MemoryDatabase.Lock)
			{
				var rows = MemoryDatabase.Rows(table);
				var matching = Matching(table, condition);
				foreach (var row in matching) Remove(rows, row);
				return matching.Count;
			}
		}

		internal void Save(Entity entity)
		{
			lock (MemoryDatabase.Lock)
			{
				var rows = MemoryDatabase.Rows(entity.Table);
				var row = RowOf(rows, entity);
				if (row == null)
				{
					entity.Columns["Id"] = entity.RowId ?? MemoryDatabase.NextId(entity.Table);
					row = new Dictionary<string, object>(entity.Columns);
					rows.Add(row);
					_undo?.Add(() => rows.Remove(row));
				}
				else
				{
					var before = new Dictionary<string, object>(row);
					foreach (var column in entity.Columns) row[column.Key] = column.Value;
					_undo?.Add(() => { row.Clear(); foreach (var column in before) row[column.Key] = column.Value; });
				}
			}
			entity.Saved();
		}

		internal List<RowValues> Select(Query query)
		{
			lock (MemoryDatabase.Lock)
			{
				var rows = MemoryDatabase.Rows(query.From).Select(r => Combine(new RowValues(), query.From, r)).ToList();
				foreach (var (table, on) in query.Joins)
				{
					rows = rows.SelectMany(left =>
					{
						var joined = MemoryDatabase.Rows(table).Select(r => Combine(Copy(left), table, r)).Where(on.Test).ToList();
						return joined.Count > 0 ? joined : new List<RowValues> { left };
					}).ToList();
				}
				IEnumerable<RowValues> result = rows.Where(r => query.Conditions.All(c => c.Test(r)));
				if (query.Orders.Count > 0)
				{
					var ordered = result.OrderBy(r => r.Get(query.Orders[0]));
					foreach (var order in query.Orders.Skip(1)) ordered = ordered.ThenBy(r => r.Get(order));
					result = ordered;
				}
				if (query.Fields.Count == 0) return result.ToList();
				var keys = query.Fields.Select(f => f.Key).Distinct().ToList();
				return result
					.Select(r => { var p = new RowValues(); foreach (var k in keys) p.Columns[k] = r.Columns.GetValueOrDefault(k); return p; })
					.DistinctBy(r => string.Join("\u0001", keys.Select(k => r.Columns[k]?.ToString())))
					.ToList();
			}
		}

		/// <summary>The stored row of the entity; none for an entity without an Id.</summary>
		private static Dictionary<string, object> RowOf(List<Dictionary<string, object>> rows, Entity entity) =>
			rows.FirstOrDefault(r => Values.Same(r["Id"], entity.RowId));

		private static List<Dictionary<string, object>> Matching(Table table, Condition condition) =>
			MemoryDatabase.Rows(table).Where(r => condition.Test(Combine(new RowValues(), table, r))).ToList();

		private void Remove(List<Dictionary<string, object>> rows, Dictionary<string, object> row)
		{
			var index = rows.IndexOf(row);
			rows.RemoveAt(index);
			_undo?.Add(() => rows.Insert(Math.Min(index, rows.Count), row));
		}

		private static RowValues Combine(RowValues values, Table table, Dictionary<string, object> row)
		{
			foreach (var column in row) values.Columns[table.Name + "." + column.Key] = column.Value;
			return values;
		}

		private static RowValues Copy(RowValues values)
		{
			var copy = new RowValues();
			foreach (var column in values.Columns) copy.Columns[column.Key] = column.Value;
			return copy;
		}
	}
}
