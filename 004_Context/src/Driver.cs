using System.Collections;
using System.IO;
using Context;
using UnityEngine;

/// <summary>
/// Boots GameMain: runs the resource update behind an UpdateLoadingPanel, then sends GameMain OnUpdateComplete.
/// </summary>
public class Driver
{
	public static string UpdateServer = "http://update.example/";

	private GameMain main;
	private UpdateLoadingPanel panel;

	public Driver(GameMain main)
	{
		this.main = main;
	}

	/// <summary>
	/// A file:// URL of the updated copy under persistentDataPath when there is one, else of the shipped copy.
	/// </summary>
	public static string GetPath(string relative)
	{
		string updated = Path.Combine(Application.persistentDataPath, relative);
		return "file://" + (File.Exists(updated) ? updated : Path.Combine(Application.streamingAssetsPath, relative));
	}

	public static string GetConfigPath(string relative)
	{
		return Path.Combine(Application.streamingAssetsPath, relative);
	}

	public static string VersionShow
	{
		get { return UpdateResController.LocalVersion().ToString(); }
	}

	public void Setup()
	{
		ApmManager.Init();

		// The panel's view, holding the children that UpdateLoadingPanel looks up.
		GameObject view = new GameObject("UpdateLoadingPanel");
		view.AddComponent<UIPanel>();
		foreach (string name in new[] { "ProgressPrec", "ProgressText", "ProgressData", "Alert", "AlertBtn", "Confirm", "SureBtn", "CancelBtn" })
			GameUITools2.AddChild(view, new GameObject(name));
		GameUITools2.AddChild(view.transform.Find("Alert").gameObject, new GameObject("AlertText"));
		GameUITools2.AddChild(view.transform.Find("Confirm").gameObject, new GameObject("AlertText"));
		view.transform.Find("Confirm").gameObject.SetActive(false);
		GameUITools2.AddChild(GameUITools2.uiRoot.gameObject, view);

		panel = view.AddComponent<UpdateLoadingPanel>();
		UpdateResController controller = new UpdateResController();
		panel.Config(controller);
		panel.Show(true);
		main.StartCoroutine(RunUpdate(controller));
	}

	IEnumerator RunUpdate(UpdateResController controller)
	{
		yield return controller.Run(panel);
		while (!controller.IsEnd)
			yield return null;
		main.SendMessage("OnUpdateComplete");
	}

	public void ClearResources()
	{
		Object.Destroy(panel.gameObject);
		Debug.Log("ClearResources: the update panel is removed");
	}
}
