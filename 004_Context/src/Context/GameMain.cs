/*
 * Keeps this object and two root objects alive across scene loads and starts a Driver bound to
 * itself. On OnUpdateComplete it loads the asset bundle at the script path, loads the bytes of its
 * "sc" text asset as an assembly, creates InternalEntry with this game object, and exposes that
 * entry's injector; five seconds later it clears the Driver's resources.
 */
using UnityEngine;
using System.Collections;
using Interface.Base;
using Context;
using System.Reflection;

namespace Context
{
	public sealed class GameMain : MonoBehaviour , IEntry
	{
		private IInjector register;
		private Driver driver;
		
		private IEntry entry;
		
		private static bool Initialed = false;
		
		void Awake()
		{
			DontDestroyOnLoad (gameObject);
			
			DontDestroyOnLoad (GameObject.Find("/coreGameContext").transform.gameObject);
			DontDestroyOnLoad (GameObject.Find("/UI Root").transform.gameObject);		
			
			driver = new Driver (this);
			driver.Setup();
		}
		
		public static string time
		{
			get {
				System.DateTime dt = System.DateTime.Now;
				return dt.Hour + "_" + dt.Minute + "_" + dt.Second + "_" + dt.Millisecond +  " (" + dt.Ticks + ")";
			}
		}
        void OnUpdateComplete()
		{
			Init();

			// Called by name, so renaming ClearDriver stops this without a compile error.
			Invoke ("ClearDriver",5);
		}
		
		void ClearDriver()
		{		
			driver.ClearResources();
		}
		
		void Init()
		{
			Debug.Log ("InitComplete");
			
			SetupGame ();
		}
		
		
		void SetupGame()
		{			
			string path = Driver.GetPath(PathConst.SC_PATH);

			Debug.Log("sc: " + path);
					  
	      	StartCoroutine (LoadFile(path));  
		}
		
		IEnumerator LoadFile(string file)
		{
			WWW loader = new WWW (file);
			
			yield return loader;

			TextAsset ta = loader.assetBundle.Load ("sc") as TextAsset;
		  
			// The type is looked up without a namespace, so the loaded assembly must declare
			// InternalEntry at top level.
			System.Type EntryType = System.Reflection.Assembly.Load (ta.bytes).GetType ("InternalEntry");
            entry = (IEntry)System.Activator.CreateInstance (EntryType, gameObject);
			
			// Until this line runs, injector returns null.
			register = entry.injector;
			
			loader.assetBundle.Unload(true);
			
			loader.Dispose ();	
		}


		
		public IInjector injector
		{
			get{ return register;}			
		}
		
	}
}
