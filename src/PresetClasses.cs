/*
 * Preset data parsed from a preset-group JSON, with deep-copy methods. A group holds named
 * presets, and each preset has its own vars, a list of spawnable object templates and a list of
 * waves. Each wave lists the objects to spawn and a score target. The Copy methods build new
 * objects at every level, down to the label/value elements, so SettingsScript can change a loaded
 * preset's vars without altering the group dataManager holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Serializable classes for generic format for Preset files

// PRESET FORM
[System.Serializable]
public class PresetGroupClass
{
    public string presetGroupName;
    public List<PresetClass> presets;
}

// SCORE TARGET STATE
[System.Serializable]
public class ScoreTargetClass
{
    public string mode;
    public float duration;

    /// <summary>
    /// Both fields are a string and a float, so copying them member by member gives a fully
    /// independent object.
    /// </summary>
    public ScoreTargetClass Copy()
    {
        ScoreTargetClass result = new ScoreTargetClass { mode = mode, duration = duration };


        return result;
    }
}

// PRESET FORM
[System.Serializable]
public class PresetClass
{
    public string name;
    public string dependent;
    public VarsClass vars;
    public List<SpawnableObject> objectsList;
    public List<WaveClass> waves;

    /// <summary>
    /// The lists start empty rather than null, so a freshly created preset can be appended to
    /// before any JSON has been copied into it.
    /// </summary>
    public PresetClass()
    {
        this.vars = new VarsClass();
        this.objectsList = new List<SpawnableObject>();
        this.waves = new List<WaveClass>();
    }

    /// <summary>
    /// Returns "time" for every preset, whatever its contents.
    /// </summary>
    public string GetPhaseMode()
    {
        // Can be nothing or time
        return "time";
    }

    /// <summary>
    /// Each wave is deep-copied through WaveClass.Copy, so changing a returned wave's objects or
    /// vars leaves this preset's waves as they were. An empty waves list gives an empty list.
    /// </summary>
    public List<WaveClass> CopyWaves()
    {
        List<WaveClass> result = new List<WaveClass>();

        foreach(WaveClass w in this.waves)
        {
            result.Add(w.Copy());
        }

        return result;
    }
}

[System.Serializable]
public class SpawnableObject
{
    public string type;
    public string name;

    public VarsClass vars;

    public SpawnableObject()
    {
        this.vars = new VarsClass();
    }

    /// <summary>
    /// vars goes through VarsClass.Copy, so changing the copy's element values does not reach the
    /// template it came from.
    /// </summary>
    public SpawnableObject Copy()
    {
        SpawnableObject result = new SpawnableObject{type = this.type, name = this.name, vars = this.vars.Copy()};

        return result;
    }
}

[System.Serializable]
public class WaveClass
{
    public List<SpawnableObject> waveObjects;
    public ScoreTargetClass scoreTarget;

    public WaveClass()
    {
        waveObjects = new List<SpawnableObject>();
    }

    /// <summary>
    /// scoreTarget is dereferenced without a check, so a wave must have one set before it is
    /// copied.
    /// </summary>
    public WaveClass Copy()
    {
        WaveClass result = new WaveClass();

        result.waveObjects = new List<SpawnableObject>();

        result.scoreTarget = this.scoreTarget.Copy();

        foreach (SpawnableObject s in this.waveObjects)
        {
            result.waveObjects.Add(s.Copy());
        }

        return result;
    }
}

[System.Serializable]
public class WaveObjectClass
{
    public string name;
    public VarsClass vars;

    public WaveObjectClass()
    {
        vars = new VarsClass();
    }

    public WaveObjectClass Copy()
    {
        WaveObjectClass result = new WaveObjectClass{name = this.name, vars = this.vars.Copy()};

        return result;
    }
}

/// <summary>
/// Holds a preset's or object's settings as three label/value lists, split by value type. Code
/// elsewhere finds an entry by matching its label, and SettingsScript.GetVar chooses the list with
/// "f", "s" or "b".
/// </summary>
[System.Serializable]
public class VarsClass
{
    public List<FloatElement> f;
    public List<StringElement> s;
    public List<BoolElement> b;

    public VarsClass()
    {
        this.f = new List<FloatElement>();
        this.s = new List<StringElement>();
        this.b = new List<BoolElement>();
    }

    /// <summary>
    /// Gives a VarsClass whose three lists are new and whose elements are new. For example, a
    /// source with two floats and one bool yields two new FloatElements, an empty string list and
    /// one new BoolElement.
    /// </summary>
    public VarsClass Copy()
    {
        VarsClass result = new VarsClass{f = this.CopyFloats(), s = this.CopyStrings(), b = this.CopyBools()};

        return result;
    }

    /// <summary>
    /// Each element is copied one by one, so changing a copied value (for example tileSize 4 to 8)
    /// leaves the source list at 4.
    /// </summary>
    public List<FloatElement> CopyFloats()
    {
        List<FloatElement> result = new List<FloatElement>();

        foreach (FloatElement x in this.f)
        {
            result.Add(x.Copy());
        }

        return result;
    }

    public List<StringElement> CopyStrings()
    {
        List<StringElement> result = new List<StringElement>();

        foreach (StringElement x in this.s)
        {
            result.Add(x.Copy());
        }

        return result;
    }

    public List<BoolElement> CopyBools()
    {
        List<BoolElement> result = new List<BoolElement>();

        foreach (BoolElement x in this.b)
        {
            result.Add(x.Copy());
        }

        return result;
    }
}

[System.Serializable]
public class StringElement
{
    public string label;
    public string value;

    public StringElement(string label, string value)
    {
        this.label = label;
        this.value = value;
    }

    /// <summary>
    /// Strings are immutable, so copying label and value by reference still gives an independent
    /// element.
    /// </summary>
    public StringElement Copy()
    {
        StringElement result = new StringElement("", "");

        result.label = this.label;
        result.value = this.value;

        return result;
    }

}

[System.Serializable]
public class FloatElement
{
    public string label;
    public float value;

    public FloatElement(string label, float value)
    {
        this.label = label;
        this.value = value;
    }

    public FloatElement Copy()
    {
        FloatElement result = new FloatElement("", 0.0f);

        result.label = this.label;
        result.value = this.value;

        return result;
    }

}

[System.Serializable]
public class BoolElement
{
    public string label;
    public bool value;

    public BoolElement(string label, bool value)
    {
        this.label = label;
        this.value = value;
    }

    public BoolElement Copy()
    {
        BoolElement result = new BoolElement("", false);

        result.label = this.label;
        result.value = this.value;

        return result;
    }

}
