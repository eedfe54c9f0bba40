/*
 * Takes ownership of a named mutex when constructed, so any later process using the same id finds
 * it already created and sees Exists as true. Release gives up ownership and closes the handle.
 */
using System.Security.Permissions;
using System.Threading;


namespace Privifen.Library.Tools
{
	/// <summary>
	/// Detects whether another instance of the application is already running, using a named mutex.
	/// </summary>
	public class SingleInstance
	{
		private bool created;
		private Mutex mutex;
		private string uniqueId;
		
		
		public SingleInstance( string uniqueId )
		{
			this.uniqueId = uniqueId;
			
			// Create global app mutex preventing second instance
			mutex = new Mutex( true, this.uniqueId, out created );
		}
		
		
		public bool Exists
		{
			get
			{
				// created is false when the name was already held, so Exists is true.
				return ( !created );
			}
		}
		
		
		public void Release()
		{
			if (created)
			{
				mutex.ReleaseMutex();
				// Reset so a second Release call skips ReleaseMutex once ownership is given up.
				created = false;
			}
			// The handle is closed also when this instance only opened the mutex.
			if (mutex != null)
			{
				mutex.Close();
				mutex = null;
			}
		}
	}
}
