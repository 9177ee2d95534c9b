/*
 * An Entity Framework Core context over one SQLite file: each new instance configures the same
 * data source, and Database.Open creates one instance per background job.
 */
using Connect.GUISupport;
using Connect.Persistence.Entities;
using Connect.Persistence.Types;
using Connect.UnityBridge;
using Microsoft.EntityFrameworkCore;

namespace Connect.Persistence.Contexts
{
	/// <summary>
	/// The client's SQLite database in persistent storage under Database/connect.db.
	/// </summary>
	public class DatabaseContext : DbContext
	{
		public DbSet<Setting> Settings { get; set; }
		public DbSet<File> Files { get; set; }
		public DbSet<FileToUpload> FilesToUpload { get; set; }

		protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
		{
			optionsBuilder.UseSqlite("Data Source=" + Storage.PersistentFilePath("Database/connect.db"));
		}

		protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
		{
			// Applies to every URL-typed property in the model, such as File.URL and
			// FileToUpload.URL, with no per-property mapping.
			configurationBuilder.Properties<URL>().HaveConversion<URLConverter>();
		}
	}
}
