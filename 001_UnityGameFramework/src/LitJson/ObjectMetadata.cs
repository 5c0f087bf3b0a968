/*
 * Holds the mapping data for one type in a mutable struct: an element type, a dictionary flag and
 * a table of property metadata keyed by name, each read and written through a property.
 */
using System;
using System.Collections.Generic;


namespace LitJson
{
    internal struct ObjectMetadata
    {
        private Type element_type;
        private bool is_dictionary;
        private IDictionary<string, PropertyMetadata> properties;


        public Type ElementType {
            get {
                // An unset element type reads back as JsonData, so the getter never returns null.
                if (element_type == null)
                    return typeof (JsonData);

                return element_type;
            }

            set { element_type = value; }
        }

        public bool IsDictionary {
            get { return is_dictionary; }
            set { is_dictionary = value; }
        }

        public IDictionary<string, PropertyMetadata> Properties {
            get { return properties; }
            set { properties = value; }
        }
    }
}
