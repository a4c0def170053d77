/*
 * Stores a Vector3d as an "x,y,z" string. It reads the vector back by having
 * JsonConverters.ReadSubValuesDouble fill three doubles in that order.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.JsonPlus.Converters
{
  internal class Vector3dJsonConverter : JsonConverter
  {
    public override bool CanConvert( Type objectType )
    {
      return typeof( Vector3d ).IsAssignableFrom( objectType );
    }

    public override object ReadJson( JsonReader reader,
      Type objectType,
      object existingValue,
      JsonSerializer serializer )
    {
      var val = new double[ 3 ];
      JsonConverters.ReadSubValuesDouble( ( string )reader.Value, val );
      return new Vector3d( val[ 0 ], val[ 1 ], val[ 2 ] );
    }

    public override void WriteJson( JsonWriter writer,
      object value,
      JsonSerializer serializer )
    {
	    var v = ( Vector3d )value;
      // Example: (1.5, -2, 0) is written as "1.5,-2,0"; invariant culture stops a locale decimal
      // comma from clashing with the separators.
      writer.WriteValue(v.x.ToString(CultureInfo.InvariantCulture) + "," + 
        v.y.ToString(CultureInfo.InvariantCulture) + "," + 
        v.z.ToString(CultureInfo.InvariantCulture));
    }
  }
}
