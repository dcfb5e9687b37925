/*
 * Holds anchor settings for a transform: for each of its four edges, which part of a target (left,
 * center or right horizontally; bottom, center or top vertically) it refers to, plus an integer
 * value per edge. Two helpers turn a target choice into a fraction of 0, 0.5 or 1.
 */
using UnityEngine;

public class AnchorInformation : Object {
	public enum HorizontalTargetEnum {
		LEFT,
		CENTER,
		RIGHT
	}
	
    public enum VerticalTargetEnum {
		BOTTOM,
		CENTER,
		TOP,
	}

    /// <summary>
    /// Copies every argument into the matching property with no checks, so any value, including a
    /// null transform, is stored as given.
    /// </summary>
    public AnchorInformation(Transform transform, HorizontalTargetEnum leftTarget, HorizontalTargetEnum rightTarget,
        VerticalTargetEnum bottomTarget, VerticalTargetEnum topTarget, int leftValue, int rightValue, int bottomValue,
        int topValue)
    {
        this.transform = transform;
        this.leftTarget = leftTarget;
        this.rightTarget = rightTarget;
        this.bottomTarget = bottomTarget;
        this.topTarget = topTarget;
        this.leftValue = leftValue;
        this.rightValue = rightValue;
        this.bottomValue = bottomValue;
        this.topValue = topValue;
    }

    public Transform transform { get; set; }
    public HorizontalTargetEnum leftTarget { get; set; }
    public HorizontalTargetEnum rightTarget { get; set; }
    public VerticalTargetEnum bottomTarget { get; set; }
    public VerticalTargetEnum topTarget { get; set; }
    public int leftValue { get; set; }
    public int rightValue { get; set; }
    public int bottomValue { get; set; }
    public int topValue { get; set; }

    /// <summary>
    /// Maps a horizontal target to a fraction of width: LEFT gives 0, CENTER 0.5 and RIGHT 1; for
    /// example, a rightTarget of RIGHT yields 1.0f.
    /// </summary>
    public float getHorizontalTargetEnumFloatValue(HorizontalTargetEnum horizontalTargetEnum) {
        if (horizontalTargetEnum == HorizontalTargetEnum.LEFT) {
            return 0.0f;
        }
        else if (horizontalTargetEnum == HorizontalTargetEnum.CENTER) {
            return 0.5f;
        }
        else if (horizontalTargetEnum == HorizontalTargetEnum.RIGHT) {
            return 1.0f;
        }
        // Reached only when an integer cast to the enum matches no named member; it falls back to
        // the center value.
        return 0.5f;
    }

    /// <summary>
    /// Same mapping for the vertical axis: BOTTOM gives 0, CENTER 0.5 and TOP 1.
    /// </summary>
    public float getVerticalTargetEnumFloatValue(VerticalTargetEnum verticalTargetEnum) {
        if (verticalTargetEnum == VerticalTargetEnum.BOTTOM) {
            return 0.0f;
        }
        else if (verticalTargetEnum == VerticalTargetEnum.CENTER) {
            return 0.5f;
        }
        else if (verticalTargetEnum == VerticalTargetEnum.TOP) {
            return 1.0f;
        }
        // An unnamed enum value falls back to 0.5, as in the horizontal helper.
        return 0.5f;
    }
}
