using System;
using System.Collections;
using System.Xml.Serialization;

namespace Privifen.Library.Xml
{
	/// <summary>
	/// Static class to manage creation of stateless/threadsafe serializers.
	/// </summary>
	public class XmlSerializerCache {

		/// <summary>
		/// Internal static/singleton _xmlSerializers.
		/// </summary>
		static Hashtable xmlSerializers = new Hashtable();

		/// <summary>
		/// Prevent creation.
		/// </summary>
		private XmlSerializerCache() {
		}

		/// <summary>
		/// Static/singleton method to fetch an _XmlSerializer instance.
		/// </summary>
		/// <param name="objType">Type to serialize</param>
		/// <returns>An _XmlSerializer instance.</returns>
		public static XmlSerializer GetXmlSerializer ( Type objType ) {
			// The empty array routes through the overload that caches by type name, so both share
			// one cache entry per type.
			return GetXmlSerializer(objType, new Type[]{});
		}
	
		/// <summary>
		/// Static/singleton method to fetch an _XmlSerializer instance.
		/// </summary>
		/// <param name="objType">Type to serialize</param>
		/// <param name="defaultNamespace">Default namespace for created elements.</param>
		/// <returns>An _XmlSerializer instance.</returns>
		public static XmlSerializer GetXmlSerializer ( Type objType, string defaultNamespace ) {
			XmlSerializer xs = null;

			// One lock covers lookup, construction and insert, so two threads never build
			// serializers for the same type at once.
			lock(xmlSerializers) {
				// The namespace is part of the key, so each namespace gets a serializer of its own.
				string key=objType.FullName+"|"+defaultNamespace;
				xs=(XmlSerializer)xmlSerializers[key];
				if(xs!=null) return xs;
				xs=new XmlSerializer(objType,defaultNamespace);
				xmlSerializers[key]=xs;
			}

			return xs;
		}


		/// <summary>
		/// Static/singleton method to fetch an _XmlSerializer instance.
		/// </summary>
		/// <param name="objType">Type to serialize</param>
		/// <param name="extraSerializedTypes">Types to optimize for and fetch instance.</param>
		/// <returns>An _XmlSerializer instance.</returns>
		public static XmlSerializer GetXmlSerializer ( Type objType, Type[] extraSerializedTypes ) {
			XmlSerializer xs = null;

			lock(xmlSerializers) {
				// The extra types are part of the key, so a serializer made without them is not
				// given to a caller that needs them.
				string key=objType.FullName;
				if(extraSerializedTypes!=null) foreach(Type extraType in extraSerializedTypes) key+=","+extraType.FullName;
				xs=(XmlSerializer)xmlSerializers[key];
				if(xs!=null) return xs;
				xs=new XmlSerializer(objType,extraSerializedTypes);
				xmlSerializers[key]=xs;
			}
			return xs;
		}

	}
}
