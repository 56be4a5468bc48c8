/*
 * Maps one named button onto up to three sources and reports it pressed when any of them is. Each
 * source is read from GInput, Unity's button axes, Unity key names, or a touch or pointer
 * interface. InputConfig parses a key=value configuration string and strips a type prefix such as
 * "key:" from each source value. It also gathers the flags of GInput-backed sources and writes the
 * configuration back with numbered, prefixed keys. GetButton reads the fields InputConfig sets, so
 * a new setup takes effect only after InputConfig has run. An optional ifpointer/iftouch interface
 * gates the result: while it reports inactive, the button reads false.
 */
using UnityEngine;
using System;

namespace com.cytanor.InputManager {
public class GInputInterfaceButton : GInputInterfaceBase, GInputInterface
{
    /// <summary>
    /// Last configuration passed in, kept so its remaining keys can be merged into what InputConfig
    /// returns.
    /// </summary>
    private string configString = string.Empty;
    /// <summary>
    /// Primary source name, "Fire1" until a configuration replaces it; after configuration it is
    /// stored without its type prefix.
    /// </summary>
    private string source = "Fire1";
    private int sourceType = 0; //0: GInput, 1: unity input, 2: key, 3: touch or pointer
    /// <summary>
    /// Optional second and third sources; null means not configured, and GetButton skips a null
    /// source.
    /// </summary>
    private string source2 = null;
    private int source2Type = 0; //0: GInput, 1: unity input, 2: key, 3: touch or pointer
    private string source3 = null;
    private int source3Type = 0; //0: GInput, 1: unity input, 2: key, 3: touch or pointer
    /// <summary>
    /// Comma-joined flags copied from the configurations of GInput-type sources, rebuilt from empty
    /// on each reconfiguration.
    /// </summary>
    private string flags = string.Empty; //flags of the source(s)
    /// <summary>
    /// Name of a touch or pointer interface that gates the button; null disables the gate.
    /// </summary>
    string ifTouch = null;
    /// <summary>
    /// When true, GetButton does not clear lastButtonValue, so once any source reads pressed the
    /// result stays true until the ifTouch gate forces it false.
    /// </summary>
    bool outputHold = false;

    /// <summary>
    /// Result of the previous GetButton call, carried into the next call only when outputHold is
    /// set.
    /// </summary>
    private bool lastButtonValue = false;


    // constructors
    public GInputInterfaceButton()
    {
    }

    public bool implementsInputConfig(string inputName)
    {
        return true;
    }

    /**
     * @param inputName The interface name.
     * @param newConfigString new configuration. If 'null', the function will only return the new configuration.
     * @return returns the current configuration string.
     */
    public string InputConfig(string inputName, string newConfigString)
    {
        // Every configuration key below is built from this prefix, for example source1 or
        // source2useunity.
        string sourcePrefix = "source";
        bool GInputPrefix = true; //set to 'true' to write the source type as a prefix of the source value
        bool canUseSourceAsDevice = true;

        // A null newConfigString skips parsing, so the call only reports the current
        // configuration.
        if (newConfigString != null)
        {
            //reset flags
            flags = string.Empty;

            // The unnumbered "source" key is read first and "source1" after it, so when both are
            // given, source1 wins.
            source = GInputHelper.configGetValueString(newConfigString, sourcePrefix, source);

            if (GInputHelper.configGetValueBool(newConfigString, sourcePrefix + "useunity", sourceType == 1)) // source1
                sourceType = 1; //unity input
            else
                sourceType = (sourceType == 2) ? sourceType : 0;
            if (GInputHelper.configGetValueBool(newConfigString, sourcePrefix + "usekey", sourceType == 2)) // source1
                sourceType = 2; //key input
            else
                sourceType = (sourceType == 1) ? sourceType : 0;


            source = GInputHelper.configGetValueString(newConfigString, sourcePrefix + "1", source);

            if (GInputHelper.configGetValueBool(newConfigString, sourcePrefix + "1useunity", sourceType == 1)) // source1
                sourceType = 1; //unity input
            else
                sourceType = (sourceType == 2) ? sourceType : 0;
            if (GInputHelper.configGetValueBool(newConfigString, sourcePrefix + "1usekey", sourceType == 2)) // source1
                sourceType = 2; //key input
            else
                sourceType = (sourceType == 1) ? sourceType : 0;

            // An absent source2 or source3 key reads as null, so a new configuration that omits it
            // removes that source.
            source2 = GInputHelper.configGetValueString(newConfigString, sourcePrefix + "2", null);

            if (GInputHelper.configGetValueBool(newConfigString, sourcePrefix + "2useunity", source2Type == 1)) // source2
                source2Type = 1; //unity input
            else
                source2Type = (source2Type == 2) ? source2Type : 0;
            if (GInputHelper.configGetValueBool(newConfigString, sourcePrefix + "2usekey", source2Type == 2)) // source2
                source2Type = 2; //key input
            else
                source2Type = (source2Type == 1) ? source2Type : 0;

            source3 = GInputHelper.configGetValueString(newConfigString, sourcePrefix + "3", null);

            if (GInputHelper.configGetValueBool(newConfigString, sourcePrefix + "3useunity", source3Type == 1)) // source3
                source3Type = 1; //unity input
            else
                source3Type = (source3Type == 2) ? source3Type : 0;
            if (GInputHelper.configGetValueBool(newConfigString, sourcePrefix + "3usekey", source3Type == 2)) // source3
                source3Type = 2; //key input
            else
                source3Type = (source3Type == 1) ? source3Type : 0;


            // iftouch is read with the ifpointer value as its default, so iftouch wins when both
            // are present.
            ifTouch = GInputHelper.configGetValueString(newConfigString, "ifpointer", null);
            ifTouch = GInputHelper.configGetValueString(newConfigString, "iftouch", ifTouch);
            

            // The value's prefix sets the source type and is stripped, e.g. "key:space" becomes
            // source "space" with type 2; pointer: and touch: both give 3, and a value with no
            // known prefix is treated as a GInput name (type 0).
            if (source.IndexOf("ginput:") == 0)
            {
                source = source.Substring("ginput:".Length);
                sourceType = 0;
            }
            else if (source.IndexOf("pointer:") == 0)
            {
                source = source.Substring("pointer:".Length);
                sourceType = 3;
            }
            else if (source.IndexOf("touch:") == 0)
            {
                source = source.Substring("touch:".Length);
                sourceType = 3;
            }
            else if (source.IndexOf("unity:") == 0)
            {
                source = source.Substring("unity:".Length);
                sourceType = 1;
            }
            else if (source.IndexOf("key:") == 0)
            {
                source = source.Substring("key:".Length);
                sourceType = 2;
            }
            else
            {
                sourceType = 0;
            }

            // For a GInput source, the named interface's own configuration is fetched and its
            // flags value appended, comma-separated; e.g. flags "a" here and "b" from source2 give
            // "a,b".
            if (sourceType == 0)
            {
                string t = GInputManager.configInterface(source);
                if (t != null)
                {
                    t = GInputHelper.configGetValueString(t, "flags", string.Empty);
                    if ((t != null) && (t.Length > 0))
                    {
                        if (flags.Length > 0)
                            flags += "," + t;
                        else
                            flags += t;
                    }
                }
            }

            // Same prefix parsing and flag gathering as for the first source, done only when
            // source2 is configured.
            if (source2 != null)
            {
                if (source2.IndexOf("ginput:") == 0)
                {
                    source2 = source2.Substring("ginput:".Length);
                    source2Type = 0;
                }
                else if (source2.IndexOf("pointer:") == 0)
                {
                    source2 = source2.Substring("pointer:".Length);
                    source2Type = 3;
                }
                else if (source2.IndexOf("touch:") == 0)
                {
                    source2 = source2.Substring("touch:".Length);
                    source2Type = 3;
                }
                else if (source2.IndexOf("unity:") == 0)
                {
                    source2 = source2.Substring("unity:".Length);
                    source2Type = 1;
                }
                else if (source2.IndexOf("key:") == 0)
                {
                    source2 = source2.Substring("key:".Length);
                    source2Type = 2;
                }
                else
                {
                    source2Type = 0;
                }

                if (source2Type == 0)
                {
                    string t = GInputManager.configInterface(source2);
                    if (t != null)
                    {
                        t = GInputHelper.configGetValueString(t, "flags", string.Empty);
                        if ((t != null) && (t.Length > 0))
                        {
                            if (flags.Length > 0)
                                flags += "," + t;
                            else
                                flags += t;
                        }
                    }
                }
            }

            // Same handling again for the third source.
            if (source3 != null)
            {
                if (source3.IndexOf("ginput:") == 0)
                {
                    source3 = source3.Substring("ginput:".Length);
                    source3Type = 0;
                }
                else if (source3.IndexOf("pointer:") == 0)
                {
                    source3 = source3.Substring("pointer:".Length);
                    source3Type = 3;
                }
                else if (source3.IndexOf("touch:") == 0)
                {
                    source3 = source3.Substring("touch:".Length);
                    source3Type = 3;
                }
                else if (source3.IndexOf("unity:") == 0)
                {
                    source3 = source3.Substring("unity:".Length);
                    source3Type = 1;
                }
                else if (source3.IndexOf("key:") == 0)
                {
                    source3 = source3.Substring("key:".Length);
                    source3Type = 2;
                }
                else
                {
                    source3Type = 0;
                }

                if (source3Type == 0)
                {
                    string t = GInputManager.configInterface(source3);
                    if (t != null)
                    {
                        t = GInputHelper.configGetValueString(t, "flags", string.Empty);
                        if ((t != null) && (t.Length > 0))
                        {
                            if (flags.Length > 0)
                                flags += "," + t;
                            else
                                flags += t;
                        }
                    }
                }
            }

            // The raw incoming string is stored; below it is passed through configExtract and
            // merged with the rebuilt source keys.
            this.configString = newConfigString;
            // Runs only after prefix parsing and the flags lookup, so those steps see the name
            // before sourceWithoutSensivity processes it.
            source = GInputHelper.sourceWithoutSensivity(source);
            source2 = GInputHelper.sourceWithoutSensivity(source2);
            source3 = GInputHelper.sourceWithoutSensivity(source3);
        }

        // return result:
        configString = GInputHelper.configExtract(configString, "flags;" + sourcePrefix + ";useunity;usekey;" + sourcePrefix + "1;" + sourcePrefix + "1useunity;" + sourcePrefix + "1usekey;" + sourcePrefix + "2;" + sourcePrefix + "2useunity;" + sourcePrefix + "2usekey;" + sourcePrefix + "3;" + sourcePrefix + "3useunity;" + sourcePrefix + "3usekey");

        string returnValue;



        if ((canUseSourceAsDevice == false) && ((source2 == null) && (source3 == null)))
        {
            if (GInputPrefix)
                returnValue =
                    "type=button" +
                    ";" + sourcePrefix + "=" + ((sourceType == 0) ? string.Empty : ((sourceType == 1) ? ";" + sourcePrefix + "unity:" : ((sourceType == 2) ? ";" + sourcePrefix + "key:" : ((sourceType == 3) ? ";" + sourcePrefix + "touch:" : string.Empty)))) + source;
            else
                returnValue =
                    "type=button" +
                    ";" + sourcePrefix + "=" + source + ((sourceType == 0) ? string.Empty : ((sourceType == 1) ? ";" + sourcePrefix + "useunity=true" : ((sourceType == 2) ? ";" + sourcePrefix + "usekey=true" : string.Empty))) + string.Empty;
        }
        else
        {
            if (GInputPrefix)
            {
                // Writes numbered keys with type prefixes, e.g. type 2 named "space" becomes
                // "source1=key:space"; type 3 is written back as "touch:" even if it was
                // configured with "pointer:".
                returnValue =
                "type=button" +
                ";" + sourcePrefix + "1=" + ((sourceType == 0) ? string.Empty : ((sourceType == 1) ? "unity:" : ((sourceType == 2) ? "key:" : ((sourceType == 3) ? "touch:" : string.Empty)))) + source;

                if (source2 != null)
                {
                    returnValue +=
                    ";" + sourcePrefix + "2=" + ((source2Type == 0) ? string.Empty : ((source2Type == 1) ? "unity:" : ((source2Type == 2) ? "key:" : ((source2Type == 3) ? "touch:" : string.Empty)))) + source2;
                }
                if (source3 != null)
                {
                    returnValue +=
                    ";" + sourcePrefix + "3=" + ((source3Type == 0) ? string.Empty : ((source3Type == 1) ? "unity:" : ((source3Type == 2) ? "key:" : ((source3Type == 3) ? "touch:" : string.Empty)))) + source3;
                }
            }
            else
            {
                returnValue =
                    "type=button" +
                    ";" + sourcePrefix + "1=" + source + ((sourceType == 0) ? string.Empty : ((sourceType == 1) ? ";" + sourcePrefix + "1useunity=true" : ((sourceType == 2) ? ";" + sourcePrefix + "1usekey=true" : string.Empty)));

                if (source2 != null)
                {
                    returnValue +=
                ";" + sourcePrefix + "2=" + source2 + ((source2Type == 0) ? string.Empty : ((source2Type == 1) ? ";" + sourcePrefix + "2useunity=true" : ((source2Type == 2) ? ";" + sourcePrefix + "2usekey=true" : string.Empty)));
                }
                if (source3 != null)
                {
                    returnValue +=
                ";" + sourcePrefix + "3=" + source3 + ((source3Type == 0) ? string.Empty : ((source3Type == 1) ? ";" + sourcePrefix + "3useunity=true" : ((source3Type == 2) ? ";" + sourcePrefix + "3usekey=true" : string.Empty)));
                }
            }
        }
        // Flags are emitted only when some GInput source contributed any.
        if (flags.Length > 0)
            returnValue += ";flags=" + flags;

        // configMerge combines the rebuilt source keys with what remains of the stored
        // configuration string.
        return GInputHelper.configMerge(returnValue, configString);
    }



    // button-specific functions
    public bool implementsGetButton(string inputName)
    {
        return true;
    }
    /// <summary>
    /// Looks up the named interface and tries four explicit casts in turn to ask whether it is
    /// active. A failed cast throws InvalidCastException, which is swallowed, and a later
    /// successful cast overwrites an earlier result. If the name resolves to no interface, or no
    /// cast succeeds, defaultValue is returned.
    /// </summary>
    protected bool isTouchActive(string touchName, bool defaultValue)
    {
        bool returnValue = defaultValue;
        GInputInterface touchInterface = GInputManager.getInterface(touchName);

        if (touchInterface != null)
        {
            try
            {
                GInputInterfaceMultiTouchX multiTouchX = (GInputInterfaceMultiTouchX)touchInterface;
                if (multiTouchX != null)
                    returnValue = multiTouchX.getIsActive(touchName);
            }
            catch
            {
            }
            try
            {
                GInputInterfaceMultiTouchY multiTouchY = (GInputInterfaceMultiTouchY)touchInterface;
                if (multiTouchY != null)
                    returnValue = multiTouchY.getIsActive(touchName);
            }
            catch
            {
            }
            try
            {
                GInputInterfacePointerX pointerX = (GInputInterfacePointerX)touchInterface;
                if (pointerX != null)
                    returnValue = pointerX.getIsActive(touchName);
            }
            catch
            {
            }
            try
            {
                GInputInterfacePointerY pointerY = (GInputInterfacePointerY)touchInterface;
                if (pointerY != null)
                    returnValue = pointerY.getIsActive(touchName);
            }
            catch
            {
            }
        }

        return returnValue;
    }


    /// <summary>
    /// ORs the configured sources in order; because || short-circuits, once one source reads
    /// pressed the later ones are not queried.
    /// </summary>
    public bool GetButton(string inputName)
    {
        try
        {
            // Without outputHold, each call starts from false, so the result reflects only the
            // current readings.
            if (!outputHold)
                lastButtonValue = false;


            switch (sourceType)
            {
                case 0://GInput
                // Type codes outside 0 to 3 fall through to GInput via the default label.
                default:
                    lastButtonValue = lastButtonValue || GInput.GetButton(source);
                    break;
                case 1://unity
                    lastButtonValue = lastButtonValue || Input.GetButton(source);
                    break;
                case 2://key
                    lastButtonValue = lastButtonValue || Input.GetKey(source);
                    break;
                case 3://touch or pointer
                    // A touch or pointer source whose interface cannot be found counts as not
                    // pressed.
                    lastButtonValue = lastButtonValue || isTouchActive(source, false);
                    break;
            }

            if (source2 != null)
            {
                switch (source2Type)
                {
                    case 0://GInput
                    default:
                        lastButtonValue = lastButtonValue || GInput.GetButton(source2);
                        break;
                    case 1://unity
                        lastButtonValue = lastButtonValue || Input.GetButton(source2);
                        break;
                    case 2://key
                        lastButtonValue = lastButtonValue || Input.GetKey(source2);
                        break;
                    case 3://touch
                        lastButtonValue = lastButtonValue || isTouchActive(source2, false);
                        break;
                }
            }

            if (source3 != null)
            {
                switch (source3Type)
                {
                    case 0://GInput
                    default:
                        lastButtonValue = lastButtonValue || GInput.GetButton(source3);
                        break;
                    case 1://unity
                        lastButtonValue = lastButtonValue || Input.GetButton(source3);
                        break;
                    case 2://key
                        lastButtonValue = lastButtonValue || Input.GetKey(source3);
                        break;
                    case 3://touch
                        lastButtonValue = lastButtonValue || isTouchActive(source3, false);
                        break;
                }
            }

            // The gate is checked with default true, so a gate name that resolves to no interface
            // leaves the result alone. An inactive gate forces false and, under outputHold, also
            // clears the held value.
            if (ifTouch != null)
            {
                if (!isTouchActive(ifTouch, true))
                    lastButtonValue = false;
            }


          
            return lastButtonValue;
        }
        catch
        {
            // Any exception from a source read, such as Unity's error for an undefined button or
            // key name, makes the call report false.
            return false;
        }
    }



    public float implementsInputUpdate(string inputName)
    {
        return 0.0f;
    }
    public void InputUpdate(string inputName)
    {
    }
}
}
