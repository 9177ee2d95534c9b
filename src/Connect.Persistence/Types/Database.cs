using System;
using Connect.Logging;
using Connect.Persistence.Contexts;
using Connect.ThreadSupport;
using UniRx;

namespace Connect.Persistence.Types
{
	/// <summary>
	/// Every database access runs as a job on the background worker, so all reads and writes run
	/// one at a time in the order they were made; results arrive on the frame loop. Each job gets a
	/// context of its own. The schema is created by the first job.
	/// </summary>
	public static class Database
	{
		static bool created;

		public static IObservable<T> Read<T>(Func<DatabaseContext, T> read)
		{
			return BackgroundWorkerThread.Enqueue(() =>
			{
				using (var db = Open())
					return read(db);
			});
		}

		/// <summary>
		/// Runs the change and saves it. Nobody waits for a write, so a failed one is logged.
		/// </summary>
		public static void Alter(Action<DatabaseContext> change)
		{
			BackgroundWorkerThread.Enqueue(() =>
			{
				using (var db = Open())
				{
					change(db);
					db.SaveChanges();
				}
				return Unit.Default;
			}).Subscribe(_ => { }, Log.Error);
		}

		/// <summary>
		/// Inserts the entity, or overwrites the stored one with the same key.
		/// </summary>
		public static void Save<T>(T entity) where T : class
		{
			Alter(db =>
			{
				var key = db.Model.FindEntityType(typeof(T)).FindPrimaryKey().Properties[0].PropertyInfo.GetValue(entity);
				var stored = db.Find<T>(key);
				if (stored == null)
					db.Add(entity);
				else
					db.Entry(stored).CurrentValues.SetValues(entity);
			});
		}

		/// <summary>
		/// Deletes the entity with this ID, if there is one.
		/// </summary>
		public static void Remove<T>(Guid id) where T : class
		{
			Alter(db =>
			{
				var stored = db.Find<T>(id);
				if (stored != null)
					db.Remove(stored);
			});
		}

		/// <summary>
		/// Only called on the worker thread.
		/// </summary>
		static DatabaseContext Open()
		{
			var db = new DatabaseContext();
			if (!created)
			{
				db.Database.EnsureCreated();
				created = true;
			}
			return db;
		}
	}
}
