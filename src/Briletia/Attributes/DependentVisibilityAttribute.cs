/*
 * Inspector attributes that tie a field's visibility to another property. Each one records the
 * other property's name, a list of values as strings, and whether a match means show or hide.
 * ShowWhen and HideWhen only fix the dependency type that the shared abstract base stores.
 */
using UnityEngine;

namespace Briletia.Attributes
{
    public class ShowWhenAttribute : DependentVisibilityAttribute
    {
        public ShowWhenAttribute(string propertyName, params string[] propertyValues) : base(propertyName, DependencyTypes.ShowWhen, propertyValues) { }
    }
    public class HideWhenAttribute : DependentVisibilityAttribute
    {
        public HideWhenAttribute(string propertyName, params string[] propertyValues) : base(propertyName, DependencyTypes.HideWhen, propertyValues) { }
    }

    public abstract class DependentVisibilityAttribute : PropertyAttribute
    {
        public enum DependencyTypes { ShowWhen, HideWhen };

        public string name;
        public string[] values;
        public DependencyTypes type;

        public DependentVisibilityAttribute(string propertyName, DependencyTypes dependencyType, params string[] propertyValues)
        {
            name = propertyName;
            type = dependencyType;
            // Because of params, any number of values may be passed. Passing none gives an empty
            // array.
            values = propertyValues;
        }
    }
}
