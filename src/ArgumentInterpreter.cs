/*
 * Turns a command-line argument array into named options. Each argument starting with a dash opens
 * an option, and the arguments after it become its values. An option that collects no values is
 * stored as a flag. The constructor builds every entry, and callers then query them with GetOption
 * and IsSet.
 */
namespace CsvMerge
{
    using System.Collections.Generic;
    using System.Linq;

    class OptionValue
    {
        private List<string> values;
        private bool toggle;

        public OptionValue()
        {
            this.values = new List<string>();
        }

        public OptionValue(string value)
        {
            this.values = new List<string>
            {
                value
            };
        }

        public OptionValue(bool toggle)
        {
            this.values = new List<string>();
            this.toggle = toggle;
        }

        public void Add(string value)
        {
            this.values.Add(value);
        }

        /// <summary>
        /// A flag prints as true; otherwise the values are joined with no separator, so values x
        /// and y give xy.
        /// </summary>
        public override string ToString()
        {
            if (this.toggle)
            {
                return "true";
            }

            string s = "";
            foreach (string value in this.Value)
            {
                s += value;
            }

            return s;
        }

        public string[] Value
        {
            get { return this.values.ToArray(); }
        }

        public bool IsSet
        {
            get { return this.toggle; }
        }
    }

    class ArgumentInterpreter
    {
        private Dictionary<string, OptionValue> options;

        /// <summary>
        /// Walks args once, remembering the latest option name, and drops arguments that come
        /// before the first option. For -a x y -b, a gets x and y and b becomes a flag; a repeated
        /// option keeps adding to its existing entry.
        /// </summary>
        public ArgumentInterpreter(string[] args)
        {
            string lastOption = "";
            this.options = new Dictionary<string, OptionValue>();
            foreach (string arg in args)
            {
                if (arg[0] == '-')
                {
                    // The option being closed gathered no values, so it is recorded as a flag.
                    if (lastOption != "" && !this.options.ContainsKey(lastOption))
                    {
                        this.options.Add(lastOption, new OptionValue(true));
                    }
                    lastOption = arg.Substring(1);
                }
                else if (lastOption != "")
                {
                    if (this.options.ContainsKey(lastOption))
                    {
                        this.options[lastOption].Add(arg);
                    }
                    else
                    {
                        this.options.Add(lastOption, new OptionValue(arg));
                    }
                }
            }

            // Nothing follows the last option to close it, so it gets the same check here.
            if (lastOption != "" && !this.options.ContainsKey(lastOption))
            {
                this.options.Add(lastOption, new OptionValue(true));
            }
        }

        /// <summary>
        /// Returns null for an unknown key and an empty array for an option stored as a flag.
        /// </summary>
        public string[] GetOption(string key)
        {
            if (this.options.ContainsKey(key))
            {
                return this.options[key].Value;
            }

            return null;
        }

        public bool IsSet(string key)
        {
            return this.options.ContainsKey(key) && this.options[key].IsSet;
        }
    }
}
