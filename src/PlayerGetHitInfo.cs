/*
 * Describes one hit on the player: the attacking zombie, the damage and optional string-keyed
 * tags.
 */
using System.Collections.Generic;
using static Constants;

public class PlayerGetHitInfo
{
    public ZCZombie zombie;
    public float dmg;
    Dictionary<string,object> tagData;

    public void PutTag(string key,object data)
    {
        if (tagData == null) {
            tagData = new Dictionary<string, object>();
        }
        // Dictionary.Add throws on a repeated key.
        tagData.Add(key, data);
    }

    public bool HaveTagData()
    {
        return tagData != null;
    }
}
