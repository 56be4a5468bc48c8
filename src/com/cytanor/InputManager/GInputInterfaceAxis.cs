/*
 * Combines up to three input sources into one axis value, where each source is a GInput axis, a
 * Unity axis or a Unity key and has its own sensitivity, sign clamp and dead zone. InputConfig
 * parses a key=value config string into the per-source fields. It also looks up linked GInput
 * inputs to learn whether each source is absolute and to collect their flags, then writes the
 * fields back out as a normalised config. GetAxis reads the sources on each call and takes any
 * absolute source as a base value. It adds the relative sources to that base, then clamps the
 * total, applies an output dead zone and smooths it with a filter whose state carries over between
 * calls. Until InputConfig has parsed a config, the defaults read the single GInput axis
 * "Horizontal".
 */
namespace com.cytanor.InputManager
{
    using System;
    using UnityEngine;

    /// <summary>
    /// inputName is ignored by every method here, so whatever name is passed, the same fields are
    /// read and changed; the filter state and the relative accumulator carry over from one GetAxis
    /// call to the next.
    /// </summary>
    public class GInputInterfaceAxis : GInputInterfaceBase, GInputInterface
    {
        /// <summary>
        /// Config text last given to InputConfig; before the result is built, it is passed through
        /// configExtract with the list of columns parsed here and then merged into the returned
        /// config.
        /// </summary>
        string configString = string.Empty;
        /// <summary>
        /// Name of the first source; it keeps its value from the previous config when a new config
        /// has neither "source" nor "source1".
        /// </summary>
        string source = "Horizontal";
        int sourceType = 0; // 0 == ginput, 1 == unity, 2 == key
        float sourceSensivity = 1.0f;
        int clampType = 0; // +1 == positive values, -1 == negative values
        /// <summary>
        /// Set only from the linked GInput input's "absolute" column in InputConfig, and set to
        /// false for Unity axis and key sources; when true, GetAxis assigns this source's reading
        /// instead of adding it.
        /// </summary>
        bool sourceAbsolute = false;
        float sourceDead = 0.0f;

        /// <summary>
        /// Null turns the second source off both in the written config and in GetAxis; InputConfig
        /// sets it back to null when a new config has no "source2" column, while its type, clamp
        /// and absolute flag keep their old values.
        /// </summary>
        string source2 = null;
        int source2Type = 0; // 0 == ginput, 1 == unity, 2 == key
        float source2Sensivity = 1.0f;
        int clamp2Type = 0; // +1 == positive values, -1 == negative values
        bool source2Absolute = false;
        float source2Dead = 0.0f;

        /// <summary>
        /// Third source, handled like source2, including the reset to null.
        /// </summary>
        string source3 = null;
        int source3Type = 0; // 0 == ginput, 1 == unity, 2 == key
        float source3Sensivity = 1.0f;
        int clamp3Type = 0; // +1 == positive values, -1 == negative values
        bool source3Absolute = false;
        float source3Dead = 0.0f;

        /// <summary>
        /// Smoothing weight used by GetAxis: the new output is coef times the current value plus (1
        /// - coef) times the previous output. 1 turns smoothing off; with 0.25 and a steady input
        /// of 1 starting from 0, the outputs are 0.25, 0.4375, 0.578125. Any config without
        /// "filter" resets it to 1.
        /// </summary>
        float filterCoef = 1.0f;
        /// <summary>
        /// Previous filtered output; InputConfig does not reset it, so a new filter coefficient
        /// starts from the old output.
        /// </summary>
        float filterValue = 0.0f;

        /// <summary>
        /// Read from the config's "absolute" column and kept when that column is absent. When true,
        /// GetAxis does not zero lastAxisValue first, so relative sources add onto the previous
        /// total on each read instead of giving a fresh sum.
        /// </summary>
        bool outputAbsolute = false;
        bool outputClamp = false;
        /// <summary>
        /// The ±1e8 values mean no bound; InputConfig writes min or max back only when it lies
        /// strictly inside them.
        /// </summary>
        float outputClampMin = -1e+08f;
        float outputClampMax = 1e+08f;
        /// <summary>
        /// Dead zone passed to the final sourceWithDeadZone call in GetAxis; InputConfig neither
        /// reads nor writes it, so it keeps this initial value.
        /// </summary>
        float outputDead = 0.0f;

        /// <summary>
        /// Comma-separated flags taken from the configs of linked GInput sources and rebuilt from
        /// empty on each InputConfig call that has a new config; a "flags" column in the new config
        /// itself is not read into it.
        /// </summary>
        string flags = string.Empty;

        /// <summary>
        /// Latest combined value before filtering (the absolute-source value plus the relative sum,
        /// after output clamping); GetAxis also returns it when a read throws.
        /// </summary>
        float lastAxisValue_absolute = 0.0f;
        /// <summary>
        /// Running sum of the non-absolute sources. GetAxis zeroes it at the start of each call
        /// unless outputAbsolute is set, and SetAxis overwrites it.
        /// </summary>
        float lastAxisValue = 0.0f;

        /// <summary>
        /// Keeps only one sign of a raw reading: clampType &gt; 0 turns negatives into 0, clampType
        /// &lt; 0 turns positives into 0, and 0 leaves the value unchanged. For example -0.4 with
        /// +1 gives 0, and 0.7 with -1 gives 0.
        /// </summary>
        private float clampValue(float value, int clampType)
        {
            if (clampType > 0)
            {
                if (value < 0)
                    value = 0;
            }
            else if (clampType < 0)
            {
                if (value > 0)
                    value = 0;
            }

            return value;
        }

        /// <summary>
        /// Returns defaultValue when the text is not a number; float.TryParse here uses the current
        /// culture's number format, as does the ToString used when sensitivities are written back.
        /// </summary>
        private float parseFloat(string inputText, float defaultValue)
        {
            float result;
            if (float.TryParse(inputText, out result))
            {
                return result;
            }

            return defaultValue;
        }

        /// <summary>
        /// Accepts configuration for any input name.
        /// </summary>
        public bool implementsInputConfig(string inputName)
        {
            return true;
        }

        /// <summary>
        /// With a non-null newConfigString it parses the string into the fields and stores it; with
        /// null it skips parsing and only rebuilds the config from the current fields. Within each
        /// source, later reads override earlier ones, and a type prefix in the source name
        /// overrides the useunity and usekey columns.
        /// </summary>
        public string InputConfig(string inputName, string newConfigString)
        {
            // Prefix for the long column names, such as "sourceuseunity" or "source2dead".
            string sourceColumn = "source";
            bool combineGInput = true; // write the source type and sensivity into the source values
            bool combineInput = true; // always write the numbered source columns
            
            if (newConfigString != null)
            {
                // Cleared here because the flags are rebuilt below from this config's linked
                // inputs; without the reset, each call would append the same flags again.
                this.flags = string.Empty;

                // retrieve whether clamping is active
                if (GInputHelper.configHasValue(newConfigString, "min") || GInputHelper.configHasValue(newConfigString, "max"))
                {
                    // Either bound alone turns clamping on; the missing bound falls back to the
                    // ±1e8 no-bound value.
                    this.outputClamp = true;
                    this.outputClampMin = GInputHelper.configGetValueFloat(newConfigString, "min", -1e+08f);
                    this.outputClampMax = GInputHelper.configGetValueFloat(newConfigString, "max", 1e+08f);
                }
                else
                {
                    this.outputClamp = false;
                }

                // retrieve whether these values are abolute
                this.outputAbsolute = GInputHelper.configGetValueBool(newConfigString, "absolute", this.outputAbsolute);

                // This does not default to the previous value, so a config without "filter" turns
                // smoothing off.
                this.filterCoef = GInputHelper.configGetValueFloat(newConfigString, "filter", 1.0f);

                // retrieve the name line
                this.source = GInputHelper.configGetValueString(newConfigString, "source", this.source);

                // retrieve whether unity or key will be used
                if (GInputHelper.configGetValueBool(newConfigString, sourceColumn + "useunity", this.sourceType == 1))
                    this.sourceType = 1;
                else
                    this.sourceType = (this.sourceType == 2) ? this.sourceType : 0;

                // useunity is resolved first and usekey second, so if both are true the key type
                // wins. An absent column defaults to the current type, so the previous type
                // survives; "useunity=false" only resets a Unity type to GInput, and
                // "usekey=false" only resets a key type.
                if (GInputHelper.configGetValueBool(newConfigString, sourceColumn + "usekey", this.sourceType == 2))
                    this.sourceType = 2;
                else
                    this.sourceType = (this.sourceType == 1) ? this.sourceType : 0;

                // Reset to 1 on each parse unless given; "source1sensivity", "inverted" or a
                // multiplier in the source name below can still replace it.
                this.sourceSensivity = GInputHelper.configGetValueFloat(newConfigString, sourceColumn + "sensivity", 1.0f);
                // "sourceclamp" is read first and "clamp" second, each defaulting to the current
                // sign, so "clamp" wins when both are given and an absent column leaves the sign
                // as it was.
                this.clampType = GInputHelper.ToSign(GInputHelper.configGetValueString(newConfigString, sourceColumn + "clamp", GInputHelper.signToString(this.clampType)), this.clampType);
                this.clampType = GInputHelper.ToSign(GInputHelper.configGetValueString(newConfigString, "clamp", GInputHelper.signToString(this.clampType)), this.clampType);

                // Inverted replaces the sensitivity with -1 instead of negating it, so
                // "sourcesensivity=2;sourceinverted=true" gives -1, not -2.
                if (GInputHelper.configGetValueBool(newConfigString, sourceColumn + "inverted", false))
                    this.sourceSensivity = -1.0f;

                // retrieve the name line
                this.source = GInputHelper.configGetValueString(newConfigString, "source1", this.source);
                
                // retrieve whether unity or key will be used
                if (GInputHelper.configGetValueBool(newConfigString, sourceColumn + "1useunity", this.sourceType == 1))
                    this.sourceType = 1;
                else
                    this.sourceType = (this.sourceType == 2) ? this.sourceType : 0;

                if (GInputHelper.configGetValueBool(newConfigString, sourceColumn + "1usekey", this.sourceType == 2))
                    this.sourceType = 2;
                else
                    this.sourceType = (this.sourceType == 1) ? this.sourceType : 0;

                // The numbered source1 columns are read after the plain ones and default to their
                // results, so a source1 value takes precedence over the plain column of the same
                // meaning.
                this.sourceSensivity = GInputHelper.configGetValueFloat(newConfigString, sourceColumn + "1sensivity", this.sourceSensivity);
                // Later reads override earlier ones, so the order of precedence is dead1, then
                // source1dead, then dead, then sourcedead. For example "dead1=0.1;dead=0.2" gives
                // 0.1.
                this.sourceDead = GInputHelper.configGetValueFloat(newConfigString, sourceColumn + "dead", 0.000f);
                this.sourceDead = GInputHelper.configGetValueFloat(newConfigString, "dead", this.sourceDead);
                this.sourceDead = GInputHelper.configGetValueFloat(newConfigString, sourceColumn + "1dead", this.sourceDead);
                this.sourceDead = GInputHelper.configGetValueFloat(newConfigString, "dead1", this.sourceDead);

                // Full clamp precedence for the first source is clamp1, then source1clamp, then
                // clamp, then sourceclamp.
                this.clampType = GInputHelper.ToSign(GInputHelper.configGetValueString(newConfigString, sourceColumn + "1clamp", GInputHelper.signToString(this.clampType)), this.clampType);
                this.clampType = GInputHelper.ToSign(GInputHelper.configGetValueString(newConfigString, "clamp1", GInputHelper.signToString(this.clampType)), this.clampType);

                if (GInputHelper.configGetValueBool(newConfigString, sourceColumn + "1inverted", false))
                    this.sourceSensivity = -1.0f;


                // Defaults to null, so a config without "source2" turns the second source off.
                this.source2 = GInputHelper.configGetValueString(newConfigString, "source2", null);

                if (GInputHelper.configGetValueBool(newConfigString, sourceColumn + "2useunity", this.source2Type == 1))
                    this.source2Type = 1;
                else
                    this.source2Type = (this.source2Type == 2) ? this.source2Type : 0;

                if (GInputHelper.configGetValueBool(newConfigString, sourceColumn + "2usekey", this.source2Type == 2))
                    this.source2Type = 2;
                else
                    this.source2Type = (this.source2Type == 1) ? this.source2Type : 0;

                // The sensitivity and dead zone of source2 return to 1 and 0 when not given; dead2
                // wins over source2dead.
                this.source2Sensivity = GInputHelper.configGetValueFloat(newConfigString, sourceColumn + "2sensivity", 1.0f);
                this.source2Dead = GInputHelper.configGetValueFloat(newConfigString, sourceColumn + "2dead", 0.000f);
                this.source2Dead = GInputHelper.configGetValueFloat(newConfigString, "dead2", this.source2Dead);

                // clamp2 wins over source2clamp, and both default to the current sign.
                this.clamp2Type = GInputHelper.ToSign(GInputHelper.configGetValueString(newConfigString, sourceColumn + "2clamp", GInputHelper.signToString(this.clamp2Type)), this.clamp2Type);
                this.clamp2Type = GInputHelper.ToSign(GInputHelper.configGetValueString(newConfigString, "clamp2", GInputHelper.signToString(this.clamp2Type)), this.clamp2Type);

                if (GInputHelper.configGetValueBool(newConfigString, sourceColumn + "2inverted", false))
                    this.source2Sensivity = -1.0f;
                
                
                
                // Third source: the same columns with the digit 3, the same precedence, and the
                // same reset to null.
                this.source3 = GInputHelper.configGetValueString(newConfigString, "source3", null);

                if (GInputHelper.configGetValueBool(newConfigString, sourceColumn + "3useunity", this.source3Type == 1))
                    this.source3Type = 1;
                else
                    this.source3Type = (this.source3Type == 2) ? this.source3Type : 0;

                if (GInputHelper.configGetValueBool(newConfigString, sourceColumn + "3usekey", this.source3Type == 2))
                    this.source3Type = 2;
                else
                    this.source3Type = (this.source3Type == 1) ? this.source3Type : 0;

                this.source3Sensivity = GInputHelper.configGetValueFloat(newConfigString, sourceColumn + "3sensivity", 1.0f);
                this.source3Dead = GInputHelper.configGetValueFloat(newConfigString, sourceColumn + "3dead", 0.000f);
                this.source3Dead = GInputHelper.configGetValueFloat(newConfigString, "dead3", this.source3Dead);

                this.clamp3Type = GInputHelper.ToSign(GInputHelper.configGetValueString(newConfigString, sourceColumn + "3clamp", GInputHelper.signToString(this.clamp3Type)), this.clamp3Type);
                this.clamp3Type = GInputHelper.ToSign(GInputHelper.configGetValueString(newConfigString, "clamp3", GInputHelper.signToString(this.clamp3Type)), this.clamp3Type);

                if (GInputHelper.configGetValueBool(newConfigString, sourceColumn + "3inverted", false))
                    this.source3Sensivity = -1.0f;

                // The prefix is applied after the columns, so it overrides them:
                // "unity:Horizontal" sets type 1 even with "sourceusekey=true". Without a prefix,
                // the type from the columns stays.
                if (this.source.IndexOf("ginput:") == 0)
                {
                    this.source = this.source.Substring("ginput:".Length);
                    this.sourceType = 0;
                }
                else if (this.source.IndexOf("unity:") == 0)
                {
                    this.source = this.source.Substring("unity:".Length);
                    this.sourceType = 1;
                }
                else if (this.source.IndexOf("key:") == 0)
                {
                    this.source = this.source.Substring("key:".Length);
                    this.sourceType = 2;
                }

                // After the prefix is removed, the text before "*" is the sensitivity:
                // "key:0.5*space" gives type 2, sensitivity 0.5 and source "space". If that text
                // does not parse, the sensitivity from the columns is kept. The prefix has to come
                // before the multiplier to be recognised.
                if (this.source.IndexOf("*") >= 0)
                {
                    this.sourceSensivity = this.parseFloat(this.source.Substring(0, this.source.IndexOf("*")), this.sourceSensivity);
                    this.source = this.source.Substring(this.source.IndexOf("*") + 1);
                }
                else if (this.source.IndexOf("-") == 0)
                {
                    // Checked only when there is no "*": a leading "-" means sensitivity -1, so
                    // "-Vertical" reads "Vertical" inverted. "-2*Vertical" goes through the "*"
                    // branch instead and gives -2.
                    this.source = this.source.Substring("-".Length);
                    this.sourceSensivity = -1.0f;
                }

                // For kit inputs, the linked input's own config decides whether this source acts
                // as absolute. If that config is not found, the flag keeps its value from an
                // earlier call. Unity and key sources are never absolute.
                if (this.sourceType == 0)
                {
                    // update the absolute state with information from the linked input
                    string linkedConfig = GInputManager.configInterface(this.source);
                    if (linkedConfig != null)
                    {
                        this.sourceAbsolute = GInputHelper.configGetValueBool(linkedConfig, "absolute", false);

                        // The linked input's "flags" value is appended to this axis's flags with a
                        // comma; flags from the three sources accumulate in source order.
                        linkedConfig = GInputHelper.configGetValueString(linkedConfig, "flags", string.Empty);
                        if (linkedConfig != null && linkedConfig.Length > 0)
                        {
                            if (this.flags.Length > 0)
                                this.flags += "," + linkedConfig;
                            else
                                this.flags += linkedConfig;
                        }
                    }
                }
                else
                    this.sourceAbsolute = false;

                // source2 goes through the same prefix, multiplier, minus and linked-input steps
                // as the first source; source2Absolute keeps its old value when the linked config
                // is not found.
                if (source2 != null)
                {
                    if (this.source2.IndexOf("ginput:") == 0)
                    {
                        this.source2 = this.source2.Substring("ginput:".Length);
                        this.source2Type = 0;
                    }
                    else if (this.source2.IndexOf("unity:") == 0)
                    {
                        this.source2 = this.source2.Substring("unity:".Length);
                        this.source2Type = 1;
                    }
                    else if (this.source2.IndexOf("key:") == 0)
                    {
                        this.source2 = this.source2.Substring("key:".Length);
                        this.source2Type = 2;
                    }

                    if (this.source2.IndexOf("*") >= 0)
                    {
                        this.source2Sensivity = this.parseFloat(this.source2.Substring(0, this.source2.IndexOf("*")), this.source2Sensivity);
                        this.source2 = this.source2.Substring(this.source2.IndexOf("*") + 1);
                    }
                    else if (this.source2.IndexOf("-") == 0)
                    {
                        this.source2 = this.source2.Substring("-".Length);
                        this.source2Sensivity = -1.0f;
                    }

                    if (this.source2Type == 0)
                    {
                        // update the absolute state with information from the linked input
                        string linkedConfig = GInputManager.configInterface(this.source2);
                        if (linkedConfig != null)
                        {
                            this.source2Absolute = GInputHelper.configGetValueBool(linkedConfig, "absolute", false);

                            linkedConfig = GInputHelper.configGetValueString(linkedConfig, "flags", string.Empty);
                            if (linkedConfig != null && linkedConfig.Length > 0)
                            {
                                if (this.flags.Length > 0)
                                    this.flags += "," + linkedConfig;
                                else
                                    this.flags += linkedConfig;
                            }
                        }
                    }
                    else
                        this.source2Absolute = false;
                }

                // Same steps for the third source.
                if (source3 != null)
                {
                    if (this.source3.IndexOf("ginput:") == 0)
                    {
                        this.source3 = this.source3.Substring("ginput:".Length);
                        this.source3Type = 0;
                    }
                    else if (this.source3.IndexOf("unity:") == 0)
                    {
                        this.source3 = this.source3.Substring("unity:".Length);
                        this.source3Type = 1;
                    }
                    else if (this.source3.IndexOf("key:") == 0)
                    {
                        this.source3 = this.source3.Substring("key:".Length);
                        this.source3Type = 2;
                    }

                    if (this.source3.IndexOf("*") >= 0)
                    {
                        this.source3Sensivity = this.parseFloat(this.source3.Substring(0, this.source3.IndexOf("*")), this.source3Sensivity);
                        this.source3 = this.source3.Substring(this.source3.IndexOf("*") + 1);
                    }
                    else if (this.source3.IndexOf("-") == 0)
                    {
                        this.source3 = this.source3.Substring("-".Length);
                        this.source3Sensivity = -1.0f;
                    }

                    if (this.source3Type == 0)
                    {
                        // update the absolute state with information from the linked input
                        string linkedConfig = GInputManager.configInterface(this.source3);
                        if (linkedConfig != null)
                        {
                            this.source3Absolute = GInputHelper.configGetValueBool(linkedConfig, "absolute", false);

                            linkedConfig = GInputHelper.configGetValueString(linkedConfig, "flags", string.Empty);
                            if (linkedConfig != null && linkedConfig.Length > 0)
                            {
                                if (this.flags.Length > 0)
                                    this.flags += "," + linkedConfig;
                                else
                                    this.flags += linkedConfig;
                            }
                        }
                    }
                    else
                        this.source3Absolute = false;
                }

                // Stored only when parsing happened; with a null argument, the previous
                // configString is used.
                this.configString = newConfigString;
            }

            // this are columns we don't need anymore, erase them              
            this.configString = GInputHelper.configExtract(this.configString, 
                "min;max;flags;" + 
                "source;source1;source2;source3;" +
                
                sourceColumn + "useunity;" + 
                sourceColumn + "usekey;" +
                sourceColumn + "inverted;"+
                sourceColumn + "sensivity;" +
                sourceColumn + "dead;" +
                sourceColumn + "clamp;" +
                "dead;clamp;" +
                sourceColumn + "1useunity;" + 
                sourceColumn + "1usekey;" +
                sourceColumn + "1inverted;" +
                sourceColumn + "1sensivity;" +
                sourceColumn + "1dead;" +
                sourceColumn + "1clamp;" +
                "dead1;clamp1;" +
                sourceColumn + "2useunity;" + 
                sourceColumn + "2usekey;" +
                sourceColumn + "2inverted;" +
                sourceColumn + "2sensivity;" +
                sourceColumn + "2dead;" +
                sourceColumn + "2clamp;" +
                "dead2;clamp2;" +
                sourceColumn + "3useunity;" + 
                sourceColumn + "3usekey;" +
                sourceColumn + "3inverted;" +
                sourceColumn + "3sensivity;" +
                sourceColumn + "3dead;" +
                sourceColumn + "3clamp;" +
                "dead3;clamp3;");

            // build the new config string
            string resultConfig;

            // combineInput is set to true at the top, so the numbered-column branch below is the
            // one taken, even for a single source; the single-source form would write source,
            // clamp and dead instead of source1, clamp1 and dead1.
            if (!combineInput && source2 == null && source3 == null)
            {
                if (combineGInput)
                {
                    // source 1
                    string negateOrSensivity = string.Empty;
                    // A sensitivity within 0.01 of 1 is written as nothing and one within 0.01 of
                    // -1 is written as "-", so 0.995 reads back as exactly 1; any other value
                    // becomes a "value*" multiplier.
                    if (Mathf.Abs(this.sourceSensivity - 1.0f) < 0.01f)
                        negateOrSensivity = string.Empty;
                    else if (Mathf.Abs(this.sourceSensivity - -1.0f) < 0.01f)
                        negateOrSensivity = "-";
                    else
                        negateOrSensivity = string.Empty + this.sourceSensivity.ToString() + "*";

                    resultConfig = "type=axis" +
                        ";source=" + ((this.sourceType == 0) ? string.Empty :
                        ((this.sourceType == 1) ? ("unity:") :
                        ((this.sourceType == 2) ? "key:" : string.Empty))) + negateOrSensivity + this.source
                        + string.Empty;
                }
                else
                {
                    // source 1
                    string negateOrSensivity = string.Empty;
                    if (Mathf.Abs(this.sourceSensivity - 1.0f) < 0.01f)
                        negateOrSensivity = string.Empty;
                    else if (Mathf.Abs(this.sourceSensivity - -1.0f) < 0.01f)
                        negateOrSensivity = ";inverted=true";
                    else
                        negateOrSensivity = ";sensivity=" + this.sourceSensivity.ToString();

                    resultConfig = "type=axis" +
                        ";source=" + this.source + negateOrSensivity +
                        ((this.sourceType == 0) ? string.Empty :
                        ((this.sourceType == 1) ? (";useunity=true") :
                        ((this.sourceType == 2) ? ";usekey=true" : string.Empty)))
                         + string.Empty;
                }

                if (this.clampType > 0)
                    resultConfig += ";clamp=+";
                else if (this.clampType < 0)
                    resultConfig += ";clamp=-";

                if (this.sourceDead != 0.0f)
                    resultConfig += ";dead=" + this.sourceDead.ToString() + string.Empty;
            }
            else
            {
                // combineGInput is also true, so each source is written as one value holding its
                // type prefix, its sign or multiplier, and its name, which the prefix, "*" and "-"
                // parsing above reads back. For example, type 1 with sensitivity 0.5 and name
                // "Horizontal" becomes "source1=unity:0.5*Horizontal".
                if (combineGInput)
                {
                    // source 1
                    string negateOrSensivity = string.Empty;
                    if (Mathf.Abs(this.sourceSensivity - 1.0f) < 0.01f)
                        negateOrSensivity = string.Empty;
                    else if (Mathf.Abs(this.sourceSensivity - -1.0f) < 0.01f)
                        negateOrSensivity = "-";
                    else
                        negateOrSensivity = string.Empty + this.sourceSensivity.ToString() + "*";

                    // GInput sources get no prefix, and no useunity or usekey column is written,
                    // so parsing the value in a fresh instance gives type 0.
                    resultConfig = "type=axis" +
                        ";source1=" + ((this.sourceType == 0) ? string.Empty :
                        ((this.sourceType == 1) ? ("unity:") :
                        ((this.sourceType == 2) ? "key:" : string.Empty))) + negateOrSensivity + this.source;
                    // The clamp sign is written as "+" or "-" and left out when it is 0.
                    if (this.clampType > 0)
                        resultConfig += ";clamp1=+";
                    else if (this.clampType < 0)
                        resultConfig += ";clamp1=-";
                    // A dead zone of 0 is left out, which parses back as the 0.000 default.
                    if (this.sourceDead != 0.0f)
                        resultConfig += ";dead1=" + this.sourceDead.ToString() + string.Empty;

                    // source 2
                    if (Mathf.Abs(this.source2Sensivity - 1.0f) < 0.01f)
                        negateOrSensivity = string.Empty;
                    else if (Mathf.Abs(this.source2Sensivity - -1.0f) < 0.01f)
                        negateOrSensivity = "-";
                    else
                        negateOrSensivity = string.Empty + this.source2Sensivity.ToString() + "*";

                    // Columns for source2 are written only when source2 is set, encoded like
                    // source1 with the digit 2.
                    if (source2 != null)
                    {
                        resultConfig +=
                            ";source2=" + ((this.source2Type == 0) ? string.Empty :
                            ((this.source2Type == 1) ? ("unity:") :
                            ((this.source2Type == 2) ? "key:" : string.Empty))) + negateOrSensivity + this.source2;
                    }
                    if (source2 != null)
                    {
                        if (this.clamp2Type > 0)
                            resultConfig += ";clamp2=+";
                        else if (this.clamp2Type < 0)
                            resultConfig += ";clamp2=-";
                    }
                    if (source2 != null && this.source2Dead != 0.0f)
                    {
                        resultConfig += ";dead2=" + this.source2Dead.ToString() + string.Empty;
                    }

                    // source 3
                    if (Mathf.Abs(this.source3Sensivity - 1.0f) < 0.01f)
                        negateOrSensivity = string.Empty;
                    else if (Mathf.Abs(this.source3Sensivity - -1.0f) < 0.01f)
                        negateOrSensivity = "-";
                    else
                        negateOrSensivity = string.Empty + this.source3Sensivity.ToString() + "*";

                    // Same for the third source.
                    if (source3 != null)
                    {
                        resultConfig +=
                            ";source3=" + ((this.source3Type == 0) ? string.Empty :
                            ((this.source3Type == 1) ? ("unity:") :
                            ((this.source3Type == 2) ? "key:" : string.Empty))) + negateOrSensivity + this.source3;
                    }
                    if (source3 != null)
                    {
                        if (this.clamp3Type > 0)
                            resultConfig += ";clamp3=+";
                        else if (this.clamp3Type < 0)
                            resultConfig += ";clamp3=-";
                    }
                    if (source3 != null && this.source3Dead != 0.0f)
                    {
                        resultConfig += ";dead3=" + this.source3Dead.ToString() + string.Empty;
                    }
                }
                else
                {
                    // source 1
                    string negateOrSensivity = string.Empty;
                    // This column form, not taken while combineGInput is true, writes type,
                    // inversion, sensitivity and dead zone as separate "source1…" columns instead
                    // of folding them into the name.
                    if (Mathf.Abs(this.sourceSensivity - 1.0f) < 0.01f)
                        negateOrSensivity = string.Empty;
                    else if (Mathf.Abs(this.sourceSensivity - -1.0f) < 0.01f)
                        negateOrSensivity = ";" + sourceColumn + "1inverted=true";
                    else
                        negateOrSensivity = ";" + sourceColumn + "1sensivity=" + this.sourceSensivity.ToString();

                    if (this.sourceDead != 0.0f)
                        negateOrSensivity = ";" + sourceColumn + "1dead=" + this.sourceDead.ToString();

                    resultConfig = "type=axis" +
                        ";source1=" + this.source + negateOrSensivity
                        + ((this.sourceType == 0) ? string.Empty :
                        ((this.sourceType == 1) ? (";" + sourceColumn + "1useunity=true") :
                        ((this.sourceType == 2) ? ";" + sourceColumn + "1usekey=true" : string.Empty)));
                    if (this.clampType > 0)
                        resultConfig += ";" + sourceColumn + "1clamp=+";
                    else if (this.clampType < 0)
                        resultConfig += ";" + sourceColumn + "1clamp=-";

                    // source 2
                    if (Mathf.Abs(this.source2Sensivity - 1.0f) < 0.01f)
                        negateOrSensivity = string.Empty;
                    else if (Mathf.Abs(this.source2Sensivity - -1.0f) < 0.01f)
                        negateOrSensivity = ";" + sourceColumn + "2inverted=true";
                    else
                        negateOrSensivity = ";" + sourceColumn + "2sensivity=" + this.source2Sensivity.ToString();

                    if (source2 != null && this.source2Dead != 0.0f)
                        negateOrSensivity = ";" + sourceColumn + "2dead=" + this.source2Dead.ToString();

                    if (source2 != null)
                    {
                        resultConfig +=
                            ";source2=" + this.source2 + negateOrSensivity
                            + ((this.source2Type == 0) ? string.Empty :
                            ((this.source2Type == 1) ? (";" + sourceColumn + "2useunity=true") :
                            ((this.source2Type == 2) ? ";" + sourceColumn + "2usekey=true" : string.Empty)));
                    }
                    if (source2 != null)
                    {
                        if (this.clamp2Type > 0)
                            resultConfig += ";" + sourceColumn + "2clamp=+";
                        else if (this.clamp2Type < 0)
                            resultConfig += ";" + sourceColumn + "2clamp=-";
                    }

                    // source 3
                    if (Mathf.Abs(this.source3Sensivity - 1.0f) < 0.01f)
                        negateOrSensivity = string.Empty;
                    else if (Mathf.Abs(this.source3Sensivity - -1.0f) < 0.01f)
                        negateOrSensivity = ";" + sourceColumn + "3inverted=true";
                    else
                        negateOrSensivity = ";" + sourceColumn + "3sensivity=" + this.source3Sensivity.ToString();

                    if (source3 != null && this.source3Dead != 0.0f)
                        negateOrSensivity = ";" + sourceColumn + "3dead=" + this.source3Dead.ToString();

                    if (source3 != null)
                    {
                        resultConfig +=
                            ";source3=" + this.source3 + negateOrSensivity
                            + ((this.source3Type == 0) ? string.Empty :
                            ((this.source3Type == 1) ? (";" + sourceColumn + "3useunity=true") :
                            ((this.source3Type == 2) ? ";" + sourceColumn + "3usekey=true" : string.Empty)));
                    }
                    if (source3 != null)
                    {
                        if (this.clamp3Type > 0)
                            resultConfig += ";" + sourceColumn + "3clamp=+";
                        else if (this.clamp3Type < 0)
                            resultConfig += ";" + sourceColumn + "3clamp=-";
                    }
                }
            }

            // The absolute1 to absolute3 columns are written on every call as bool.ToString text
            // ("True" or "False"); InputConfig does not read them back, because each source's
            // absolute state comes from its linked input.
            resultConfig += ";absolute1=" + this.sourceAbsolute.ToString();
            resultConfig += ";absolute2=" + this.source2Absolute.ToString();
            resultConfig += ";absolute3=" + this.source3Absolute.ToString();

            // A bound that sits at its ±1e8 no-bound value is left out, so a config with only
            // "min" writes back only "min".
            if (this.outputClamp && this.outputClampMin > -1e+08f)
                resultConfig += ";min=" + this.outputClampMin.ToString();

            if (this.outputClamp && this.outputClampMax < 1e+08f)
                resultConfig += ";max=" + this.outputClampMax.ToString();

            // Written only while smoothing is active; when the column is absent, parsing defaults
            // back to 1.
            if (this.filterCoef < 1.0f)
                resultConfig += ";filter=" + this.filterCoef.ToString();

            // The collected flags from linked inputs are written as one comma-separated value.
            if (this.flags.Length > 0)
                resultConfig += ";flags=" + flags;

            return GInputHelper.configMerge(resultConfig, this.configString);
        }

        /// <summary>
        /// Answers true for any input name.
        /// </summary>
        public bool implementsGetAxis(string inputName)
        {
            return true;
        }

        /// <summary>
        /// Overwrites the relative accumulator. Without outputAbsolute, the next GetAxis zeroes it
        /// before reading, so the value set here does not reach the output; with outputAbsolute,
        /// later reads add onto it.
        /// </summary>
        public bool SetAxis(string inputName, float newValue)
        {
            this.lastAxisValue = newValue;
            return true;
        }

        /// <summary>
        /// Each call produces one output sample and moves the filter one step, so two calls in a
        /// row give different results while a filter coefficient below 1 is active. The absolute
        /// sources set a base value, the relative sources are summed, and the two are added,
        /// clamped, dead-zoned and filtered.
        /// </summary>
        public float GetAxis(string inputName)
        {
            try
            {
                // The absolute part starts at 0 on each call, so with no absolute source it adds
                // nothing to the relative sum.
                this.lastAxisValue_absolute = 0.0f;
                if (!this.outputAbsolute)
                    this.lastAxisValue = 0.0f;

                // Absolute sources assign instead of adding, and they run in the order 3, 2, 1, so
                // when several are absolute, the first source's reading is the one kept.
                if (this.source3Absolute && this.source3 != null)
                {
                    switch (this.source3Type)
                    {
                        // Any type other than 1 or 2 falls back to reading a GInput axis.
                        case 0:
                        default:
                            // Each reading is sign-clamped first, then passed through the dead
                            // zone, then scaled, so the clamp acts on the raw value: with clamp
                            // "+" and sensitivity -1, a raw 0.6 gives -0.6 and a raw -0.6 gives 0.
                            this.lastAxisValue_absolute = this.source3Sensivity * GInputHelper.sourceWithDeadZone(this.clampValue(GInput.GetAxis(source3), this.clamp3Type), -1.0f, 1.0f, source3Dead);
                            break;
                        case 1:
                            this.lastAxisValue_absolute = this.source3Sensivity * GInputHelper.sourceWithDeadZone(this.clampValue(Input.GetAxis(source3), this.clamp3Type), -1.0f, 1.0f, source3Dead);
                            break;
                        case 2:
                            // A key counts as 1 while held and 0 otherwise, before the clamp, dead
                            // zone and sensitivity steps.
                            this.lastAxisValue_absolute = this.source3Sensivity * GInputHelper.sourceWithDeadZone(this.clampValue(Input.GetKey(source3) ? 1.0f : 0.0f, this.clamp3Type), -1.0f, 1.0f, source3Dead);
                            break;
                    }
                }
                if (this.source2Absolute && this.source2 != null)
                {
                    switch (this.source2Type)
                    {
                        case 0:
                        default:
                            this.lastAxisValue_absolute = this.source2Sensivity * GInputHelper.sourceWithDeadZone(this.clampValue(GInput.GetAxis(source2), this.clamp2Type), -1.0f, 1.0f, source2Dead);
                            break;
                        case 1:
                            this.lastAxisValue_absolute = this.source2Sensivity * GInputHelper.sourceWithDeadZone(this.clampValue(Input.GetAxis(source2), this.clamp2Type), -1.0f, 1.0f, source2Dead);
                            break;
                        case 2:
                            this.lastAxisValue_absolute = this.source2Sensivity * GInputHelper.sourceWithDeadZone(this.clampValue(Input.GetKey(source2) ? 1.0f : 0.0f, this.clamp2Type), -1.0f, 1.0f, source2Dead);
                            break;
                    }
                }
                // Evaluated last among the absolute sources, so its value replaces any value from
                // source2 or source3.
                if (this.sourceAbsolute)
                {
                    switch (this.sourceType)
                    {
                        case 0:
                        default:
                            this.lastAxisValue_absolute = this.sourceSensivity * GInputHelper.sourceWithDeadZone(this.clampValue(GInput.GetAxis(source), this.clampType), -1.0f, 1.0f, sourceDead);
                            break;
                        case 1:
                            this.lastAxisValue_absolute = this.sourceSensivity * GInputHelper.sourceWithDeadZone(this.clampValue(Input.GetAxis(source), this.clampType), -1.0f, 1.0f, sourceDead);
                            break;
                        case 2:
                            this.lastAxisValue_absolute = this.sourceSensivity * GInputHelper.sourceWithDeadZone(this.clampValue(Input.GetKey(source) ? 1.0f : 0.0f, this.clampType), -1.0f, 1.0f, sourceDead);
                            break;
                    }
                }

                // Non-absolute sources are added into lastAxisValue; the first source is read here
                // only when it is not absolute, and source2 and source3 only when they are set.
                if (!this.sourceAbsolute)
                {
                    switch (this.sourceType)
                    {
                        case 0:
                        default:
                            this.lastAxisValue += this.sourceSensivity * GInputHelper.sourceWithDeadZone(this.clampValue(GInput.GetAxis(source), this.clampType), -1.0f, 1.0f, sourceDead);
                            break;
                        case 1:
                            this.lastAxisValue += this.sourceSensivity * GInputHelper.sourceWithDeadZone(this.clampValue(Input.GetAxis(source), this.clampType), -1.0f, 1.0f, sourceDead);
                            break;
                        case 2:
                            this.lastAxisValue += this.sourceSensivity * GInputHelper.sourceWithDeadZone(this.clampValue(Input.GetKey(source) ? 1.0f : 0.0f, this.clampType), -1.0f, 1.0f, sourceDead);
                            break;
                    }
                }
                if (!this.source2Absolute && this.source2 != null)
                {
                    switch (this.source2Type)
                    {
                        case 0:
                        default:
                            this.lastAxisValue += this.source2Sensivity * GInputHelper.sourceWithDeadZone(this.clampValue(GInput.GetAxis(source2), this.clamp2Type), -1.0f, 1.0f, source2Dead);
                            break;
                        case 1:
                            this.lastAxisValue += this.source2Sensivity * GInputHelper.sourceWithDeadZone(this.clampValue(Input.GetAxis(source2), this.clamp2Type), -1.0f, 1.0f, source2Dead);
                            break;
                        case 2:
                            this.lastAxisValue += this.source2Sensivity * GInputHelper.sourceWithDeadZone(this.clampValue(Input.GetKey(source2) ? 1.0f : 0.0f, this.clamp2Type), -1.0f, 1.0f, source2Dead);
                            break;
                    }
                }
                if (!this.source3Absolute && this.source3 != null)
                {
                    switch (this.source3Type)
                    {
                        case 0:
                        default:
                            this.lastAxisValue += this.source3Sensivity * GInputHelper.sourceWithDeadZone(this.clampValue(GInput.GetAxis(source3), this.clamp3Type), -1.0f, 1.0f, source3Dead);
                            break;
                        case 1:
                            this.lastAxisValue += this.source3Sensivity * GInputHelper.sourceWithDeadZone(this.clampValue(Input.GetAxis(source3), this.clamp3Type), -1.0f, 1.0f, source3Dead);
                            break;
                        case 2:
                            this.lastAxisValue += this.source3Sensivity * GInputHelper.sourceWithDeadZone(this.clampValue(Input.GetKey(source3) ? 1.0f : 0.0f, this.clamp3Type), -1.0f, 1.0f, source3Dead);
                            break;
                    }
                }

                // combine both
                this.lastAxisValue_absolute += this.lastAxisValue;


                // clamp the output
                if (this.outputClamp)
                {
                    // The bounds act on the sum of the absolute and relative parts; for example
                    // min=-0.5 turns a sum of -0.8 into -0.5.
                    if (this.lastAxisValue_absolute < this.outputClampMin)
                        this.lastAxisValue_absolute = this.outputClampMin;

                    if (this.lastAxisValue_absolute > this.outputClampMax)
                        this.lastAxisValue_absolute = this.outputClampMax;
                }

                // clamp the output to values between -1 and 1
                this.lastAxisValue_absolute = GInputHelper.sourceWithDeadZone(this.lastAxisValue_absolute, -1.0f, 1.0f, this.outputDead);

                // filter the output, that will smooth the controls output
                return (this.filterValue = (1.0f - this.filterCoef) * this.filterValue + this.filterCoef * this.lastAxisValue_absolute);
            }
            catch
            {
                // If any step throws, for example on a Unity axis or key name that Unity does not
                // recognise, this returns whatever lastAxisValue_absolute holds at that point (0
                // unless an absolute source was already read) and leaves filterValue unchanged.
                return this.lastAxisValue_absolute;
            }
        }
    }
}
