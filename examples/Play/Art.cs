// Placeholder art: blank sprites named as the scripts ask for them, and skeleton data whose
// animations carry the events CritterSpineModel.HandleEvent handles, so fights move on.
using Spine;
using UnityEngine;

public static class Art
{
    public static readonly string[] Heroes = { "Optimus", "BumbleBee", "BulkHead", "Ratchet", "Magnus" };
    public static readonly string[] Menus = { "Quest", "Global", "Shop", "Log", "Settings" };

    /// <summary>Sprite sheets read through SpriteCollection (Resources.LoadAll).</summary>
    public static void RegisterSprites()
    {
        foreach (string hero in Heroes)
        {
            Sheet("Hero/UI/UI_6", hero + "_5");
        }
        foreach (string menu in Menus)
        {
            Sheet("Hero/UI/UI_1", menu);
            Sheet("Hero/UI/UI_1", menu + "_active");
        }
    }

    static void Sheet(string sheet, string name)
    {
        Engine.RegisterResource(sheet + "/" + name, new Sprite(name));
    }

    /// <summary>
    /// Animations named as the CritterSpineModel fields; each one-shot state ends with ChangeState,
    /// fight hits halfway through (DealDamage).
    /// </summary>
    static SkeletonData Common(string name)
    {
        var data = new SkeletonData(name);
        data.AddAnimation("getIn", 1f).AddEvent("ChangeState", 1f);
        data.AddAnimation("getOut", 1f).AddEvent("ChangeState", 1f);
        data.AddAnimation("idle", 1f).AddEvent("ChangeState", 1f);
        data.AddAnimation("startFight", 0.5f).AddEvent("ChangeState", 0.5f);
        data.AddAnimation("stopFight", 0.5f).AddEvent("ChangeState", 0.5f);
        data.AddAnimation("fight", 1f).AddEvent("DealDamage", 0.5f).AddEvent("ChangeState", 1f);
        data.AddAnimation("startDeath", 0.5f).AddEvent("ChangeState", 0.5f);
        data.AddAnimation("death", 1f).AddEvent("ChangeState", 1f);
        data.AddAnimation("stun", 1f).AddEvent("ChangeState", 1f);
        data.AddAnimation("skillLeft", 1f).AddEvent("SkillLeft", 0.5f).AddEvent("ChangeState", 1f);
        data.AddAnimation("skillRight", 1f).AddEvent("SkillRight", 0.5f).AddEvent("ChangeState", 1f);
        data.AddAnimation("ultimateWait", 1f).AddEvent("ChangeState", 1f);
        data.AddAnimation("ultimateAttack", 1f).AddEvent("UltimateDealdamage", 0.5f).AddEvent("ChangeState", 1f);
        data.AddAnimation("ultimateStart", 1f).AddEvent("UltimateStartDone", 0.8f);
        data.AddAnimation("hit", 0.3f);
        return data;
    }

    /// <summary>A critter has three skins; a boss left without a hero to fight idles and wins (PlayerLose).</summary>
    public static SkeletonData Enemy(string name, bool boss)
    {
        SkeletonData data = Common(name);
        data.skins.AddRange(new[] { "grey", "red", "yellow" });
        if (boss)
        {
            data.AddAnimation("idle", 2f).AddEvent("PlayerLose", 2f).AddEvent("ChangeState", 2f);
        }
        return data;
    }

    /// <summary>
    /// Optimus casts its cube and BumbleBee its first strike on the ultimate's start (BumbleBee's
    /// strike ends the start itself); the others cast when the start is done.
    /// </summary>
    public static SkeletonData Hero(string name)
    {
        SkeletonData data = Common(name);
        Spine.Animation start = data.AddAnimation("ultimateStart", 1f);
        if (name == "Optimus" || name == "BumbleBee")
        {
            start.AddEvent("UltimateDealdamage", 0.4f);
        }
        if (name != "BumbleBee")
        {
            start.AddEvent("UltimateStartDone", 0.8f);
        }
        data.AddAnimation("6_MagnusBuff", 1f);
        data.AddAnimation("9_ActiveShield", 1f);
        return data;
    }
}
