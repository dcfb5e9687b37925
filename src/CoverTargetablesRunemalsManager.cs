/*
 * Lifts a chosen set of UI widgets, plus the options button, above a cover object and later puts
 * them back. widgetsOverCover records their original depths, renumbers them in ascending depth
 * order from 7 and shows the cover. widgetsDefaultDepth writes the recorded depths back, empties
 * the set and hides the cover. Both do nothing when the current quest's Id is 0.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CoverTargetablesRunemalsManager : MonoBehaviour {
	public GameObject gameObjectCoverTargeteablesRunemals;
	public UIWidget widgetButtonOptions;
	
	private int depthOverCover = 6;
	
	private UIWidget[] widgets = new UIWidget[0];
	private int[] defaultDepthWidgets;
	
	private void setDefaultDepthWidgets(List<UIWidget> listWidgets){
		// A non-empty widgets array means widgets are currently raised; widgetsDefaultDepth
		// empties it.
		bool raised = widgets.Length > 0;
		widgets = listWidgets.ToArray();
		
		// Default depths are saved only when no widget is raised yet, so raising twice keeps the
		// originals.
		if(!raised){
			defaultDepthWidgets = new int[widgets.Length];
			for(int i = 0;i < listWidgets.Count; i++)
				defaultDepthWidgets[i] = widgets[i].depth;
		}
	}
	
	public void widgetsOverCover(List<UIWidget> listWidgets){
		if(Singleton<Current_quest>.Instance.Quest.Id == 0)
			return;
		
		// The options button is appended to the caller's own list.
		listWidgets.Add(widgetButtonOptions);
		setDefaultDepthWidgets(listWidgets);
				
		// Widgets that share a depth still share one afterward, and relative order is kept: depths
		// {3,3,10} become {7,7,8}.
		var widgetsSameDepth = widgets.OrderBy(widget => widget.depth).GroupBy(widget => widget.depth, widget => widget);

		int cont = 1;		
		foreach(var sameDepth in widgetsSameDepth){
			foreach(UIWidget widget in sameDepth)
				widget.depth = depthOverCover + cont;
			
			cont++;
		}
		
		gameObjectCoverTargeteablesRunemals.SetActive(true);
	}
	
	public void widgetsDefaultDepth(){
		if(Singleton<Current_quest>.Instance.Quest.Id == 0)
			return;
		
		for(int i = 0; i < widgets.Length; i++)
			widgets[i].depth = defaultDepthWidgets[i];
		
		widgets = new UIWidget[0];
		
		gameObjectCoverTargeteablesRunemals.SetActive(false);
	}
}
