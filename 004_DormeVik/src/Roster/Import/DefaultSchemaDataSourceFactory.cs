using System;
using System.Reflection;
using System.Xml;


namespace DormeVik.Roster.Import
{
    public class DefaultSchemaDataSourceFactory : IDataSourceFactory
    {
        private readonly Action<string> _logData;
        private System.Reflection.Assembly _assembly;

        public DefaultSchemaDataSourceFactory(Action<string> logData)
        {
            _logData = logData;
            _assembly = Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// Create an <see cref="IDataSource"/> that is populated with the data 
        /// according to the Xml Configuration file
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="writeDebugToConsole"></param>
        /// <returns></returns>
        public IDataSource Create(XmlElement dataSource, bool writeDebugToConsole)
        {
            // The XML element name picks a type in this assembly's DormeVik.Roster.Import
            // namespace, matched case-insensitively. An unknown name gives null, and the loop
            // below then throws.
            var ret = (IDataSource)_assembly.CreateInstance("DormeVik.Roster.Import." + dataSource.Name, true);
            _logData("ProcessSource() began for instance of DormeVik.Roster.Import." + dataSource.Name);

            if (writeDebugToConsole)
                Console.WriteLine(dataSource.Attributes.Count + " Properties Defined");

            foreach (XmlAttribute attr in dataSource.Attributes)
            {
                // Every attribute must match a public property exactly by case; an unknown
                // attribute name gives a null property and throws.
                PropertyInfo property = ret.GetType().GetProperty(attr.Name);
                // Attribute text is converted with the current culture; types that do not
                // implement IConvertible, such as enums, cause ChangeType to fail.
                object value = Convert.ChangeType(attr.Value, property.PropertyType);

                if (writeDebugToConsole)
                    Console.WriteLine(string.Format("{0} --> {1}", property.Name, value));

                property.SetValue(ret, value, null);

                _logData(string.Format("{0} --> {1}", property.Name, value));
            }//end foreach attribute
            return ret;
        }//end method
    }//end class
}//end namespace
