/*
 * Shared helpers for tutorials that lift chosen widgets above a cover and later put them back;
 * subclasses override nextStep to run their own steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TutorialBase : MonoBehaviour
{
    private UIWidget[] widgets;
    private int[] defaultDepthWidgets;
    private int depthOverCover = 8;

    /// <summary>
    /// Must run before widgetsDefaultDepth, which restores depths by index from the array saved
    /// here.
    /// </summary>
    public void setDefaultDepthWidgets(UIWidget[] widgets)
    {
        this.widgets = widgets;
        defaultDepthWidgets = new int[widgets.Length];

        for (int i = 0; i < widgets.Length; i++)
        {
            defaultDepthWidgets[i] = widgets[i].depth;
        }
    }

    public void widgetsOverCover(UIWidget[] widgets)
    {
        int depth = 0;

        // Depths are replaced by rank, counted up from depthOverCover, keeping order and ties:
        // depths {3, 3, 10} become {8, 8, 9}.
        IEnumerable<IGrouping<int, UIWidget>> widgetGroup = widgets.OrderBy(widget => widget.depth).GroupBy(widget => widget.depth, widget => widget);
        foreach (IGrouping<int, UIWidget> group in widgetGroup)
        {
            foreach (UIWidget widget in group)
            {
                widget.depth = depthOverCover + depth;
            }

            depth++;
        }
    }

    public void widgetsDefaultDepth()
    {
        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].depth = defaultDepthWidgets[i];
        }
    }

    public virtual void nextStep()
    {
    }
}
