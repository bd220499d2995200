/*
 * Turns an analytics event's marked properties into name/value text pairs. The constructor finds,
 * once per instance, the public properties that carry EventParameterAttribute, leaving out
 * EventName. GetParameters then reads their current values each time it is called.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using peldador.Utils;

namespace peldador.Analytics
{
    public abstract class BaseParametrizedEvent : BaseAnalyticsEvent
    {
        private PropertyInfo[] mProperties;

        public BaseParametrizedEvent()
        {
            Type type = this.GetType();

			// The true argument makes the attribute lookup also search inherited members, so an
			// override of a marked property still counts.
			var properties = type.GetProperties().Where(propertyInfo => {
				if(propertyInfo.Name != "EventName") {
					object[] attributeArray = propertyInfo.GetCustomAttributes(typeof(EventParameterAttribute), true); 
                	return attributeArray != null && attributeArray.Length > 0;
				}
				return false;
            });

            mProperties = properties.ToArray();
        }

        internal Dictionary<string, string> GetParameters()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            foreach (var property in mProperties)
            {
                object propValue = property.GetValue(this, null);
                
                // A property whose value is null is left out of the dictionary instead of being
                // written as an empty string.
                if (propValue != null)
                {
                    result.Add(property.Name, propValue.ToString());
                }
            }

            return result;
        }
    }
}
