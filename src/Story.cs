/*
 * Describes a story sequence as background texture names, a set of image groups and a list of text
 * lines. Each StoryStepImages keeps four arrays whose entries are meant to line up by index:
 * texture name, alpha-animation flag, position array and size array. Nothing checks that these
 * lengths match, so readers must guard their indexing. Each StoryStepText pairs a line with its
 * kind (left dialogue, right dialogue or chronicle) and a chronicler texture name. All three
 * classes only store what their constructors receive.
 */
using UnityEngine;

public class Story
{
    string[] backgroundTextureNames;
    StoryStepImages[] images;
    StoryStepText[] texts;  // 0 to n

    /// <summary>
    /// Stores the three array references as given, so changes a caller makes to those arrays
    /// afterwards show up in this story too.
    /// </summary>
    public Story(string[] backgroundTextureNames, StoryStepImages[] images, StoryStepText[] texts)
    {
        this.backgroundTextureNames = backgroundTextureNames;
        this.images = images;
        this.texts = texts;
    }

    public string[] BackgroundTextureNames
    {
        get { return backgroundTextureNames; }
        set { backgroundTextureNames = value; }
    }

    public StoryStepImages[] Images
    {
        get { return images; }
        set { images = value; }
    }

    public StoryStepText[] Texts
    {
        get { return texts; }
        set { texts = value; }
    }
}

public class StoryStepImages
{
    string[] texturesNames;  // 0 to n
    bool[] animationIncreaseAlpha;  // 0 to n
    /// <summary>
    /// Each entry is its own float array, and no length is fixed here, so code reading a position
    /// must check its length first.
    /// </summary>
    float[][] positions;  // 0 to n
    /// <summary>
    /// Each entry is its own int array of unchecked length, just as with positions.
    /// </summary>
    int[][] sizes;  // 0 to n

    public StoryStepImages(string[] texturesNames, bool[] animationIncreaseAlpha, float[][] positions, int[][] sizes)
    {
        this.texturesNames = texturesNames;
        this.animationIncreaseAlpha = animationIncreaseAlpha;
        this.positions = positions;
        this.sizes = sizes;
    }

    public string[] TexturesNames
    {
        get { return texturesNames; }
        set { texturesNames = value; }
    }

    public bool[] AnimationIncreaseAlpha
    {
        get { return animationIncreaseAlpha; }
        set { animationIncreaseAlpha = value; }
    }

    public float[][] Positions
    {
        get { return positions; }
        set { positions = value; }
    }

    public int[][] Sizes
    {
        get { return sizes; }
        set { sizes = value; }
    }
}

public class StoryStepText
{
    public enum enum_type_text
    {
        LEFT_DIALOGUE,
        RIGHT_DIALOGUE,
        CHRONICLE,
    };

    string text;
    enum_type_text type_text;
    string chroniclerTextureName;  // Name of the picture of the chronicler(Only needed in the dialogues, not in the chronicle)

    /// <summary>
    /// Nothing here ties chroniclerTextureName to type_text, so a CHRONICLE line still stores
    /// whatever name is passed.
    /// </summary>
    public StoryStepText(string text, enum_type_text type_text, string chroniclerTextureName)
    {
        this.text = text;
        this.type_text = type_text;
        this.chroniclerTextureName = chroniclerTextureName;
    }

    public string Text
    {
        get { return text; }
        set { text = value; }
    }

    public enum_type_text Type_text
    {
        get { return type_text; }
        set { type_text = value; }
    }

    public string ChroniclerTextureName
    {
        get { return chroniclerTextureName; }
        set { chroniclerTextureName = value; }
    }
}
