/*
 * Story fragment item: the constructor tags it as Story and sets the shared fields.
 */
using UnityEngine;

/// <summary>
/// 故事碎片实体
/// </summary>
public class StoryThing : BaseThing
{
    public StoryThing(string title, Sprite icon, string description)
    {
        Type = ThingType.Story;
        Title = title;
        Icon = icon;
        Description = description;
    }
}
