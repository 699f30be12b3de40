/*
 * Builds the NGUI root object and, under it, the uiContainer object that windows are looked up in.
 */
using UnityEngine;

public class BuildSceneUtilC
{
	/** 创建UI Root及其下的窗口容器uiContainer **/
	public static void buildScene()
	{
		GameObject root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		UICreateC.createGameObject(root).name = "uiContainer";
	}
}
