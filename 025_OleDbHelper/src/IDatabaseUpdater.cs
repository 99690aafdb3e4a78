/*
 * Declares a contract of hooks that receive OleDbHelper objects, two of which return a bool, plus
 * a delegate type for handlers taking a sender and MessageEventArgs.
 */
using System.Data.OleDb;

namespace OleDbHelper
{
	public interface IDatabaseUpdater
	{
		void BeforeUpdate(OleDbHelper source);

		/// <summary>
		/// The only member given both helpers and two DataSets at once.
		/// </summary>
		void UpdateAndCommitData(OleDbHelper source, OleDbHelper destination, System.Data.DataSet destinationSchema, System.Data.DataSet dataSet);

		void BeforeApplyConstraints(OleDbHelper destination);

		void OnUpdated(OleDbHelper db);

		bool CanSkipDataMigration(OleDbHelper source);

		bool CanSkipStoredProcedureUpdate(OleDbHelper source);
	}

	public delegate void LogMessageEventHandler(object sender, MessageEventArgs e);
}
