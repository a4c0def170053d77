/*
 * Builds a fixed in-memory table of gun data. Constructing MV fills its Info list with fourteen
 * Info records. Each record holds a name, velocity, bore, length in calibres, charge mass, shell
 * mass and propellant kind. Values are held as Speed, Length and Mass objects that keep the unit
 * they were written in, so the table mixes feet per second with metres per second and pounds with
 * kilograms rather than using one unit system. Info only carries data: its name is fixed at
 * construction, while every other property stays settable.
 */
using System.Collections.Generic;
using SeltaVel.Core.Units;

// ReSharper disable once CheckNamespace
namespace SeltaVel.Core.Misc
{
    public class MV
    {
        /// <summary>
        /// Public and mutable, so callers can add, remove or reorder records after construction.
        /// List order is the order of the Add calls below, and nothing checks names for duplicates.
        /// </summary>
        public List<Info> Info = new List<Info>();

        /// <summary>
        /// Every new MV builds its own list from scratch, so separate instances share no records
        /// and a change to one does not show in another.
        /// </summary>
        public MV()
        {
            // A name may bundle several designations in one string, as here, so one record can
            // stand for more than one entry. The name is free text and nothing here parses it.
            Info.Add(new Info("431/26A 1881 (ex 431C) and 431/27 A 1881(ex 431B)")
            {
                Velocity = new Speed(1837, SpeedUnit.FeetPerSecond),
                Calibre = new Length(17, LengthUnit.Inch),
                CalibresOfLength = 25.96,
                Charge = new Mass(725, MassUnit.Pound),
                Shell = new Mass(2000, MassUnit.Pound),
                ChargeType = ChargeType.Unknown,
            });
            Info.Add(new Info("381/40 A,V,S 1914")
            {
                Velocity = new Speed(2296.6, SpeedUnit.FeetPerSecond),
                Calibre = new Length(15, LengthUnit.Inch),
                CalibresOfLength = 40.0,
                Charge = new Mass(326.27, MassUnit.Pound),
                Shell = new Mass(1929, MassUnit.Pound),
                ChargeType = ChargeType.Unknown
            });
            Info.Add(new Info("343/30 A 1887 (ex 343)")
            {
                Velocity = new Speed(1886, SpeedUnit.FeetPerSecond),
                Calibre = new Length(13.5, LengthUnit.Inch),
                CalibresOfLength = 30,
                Charge = new Mass(187, MassUnit.Pound),
                Shell = new Mass(1250, MassUnit.Pound),
                ChargeType = ChargeType.Ballisite
            });
            Info.Add(new Info("203/45 A 1897 (ex203)")
            {
                Velocity = new Speed(2526, SpeedUnit.FeetPerSecond),
                Calibre = new Length(8, LengthUnit.Inch),
                CalibresOfLength = 45.0,
                Charge = new Mass(57.3, MassUnit.Pound),
                Shell = new Mass(249, MassUnit.Pound),
                ChargeType =  ChargeType.Ballisite
            });
            Info.Add(new Info("190/45 V")
            {
                Velocity = new Speed(2850, SpeedUnit.FeetPerSecond),
                Calibre = new Length(7.5, LengthUnit.Inch),
                CalibresOfLength = 45.0,
                Charge = new Mass(73, MassUnit.Pound),
                Shell = new Mass(200, MassUnit.Pound),
                ChargeType =  ChargeType.Cordite
            });
            Info.Add(new Info("152/32A 1887 (ex152B) mod 1886")
            {
                Velocity = new Speed(1985, SpeedUnit.FeetPerSecond),
                Calibre = new Length(6, LengthUnit.Inch),
                CalibresOfLength = 32.25,
                Charge = new Mass(16.4, MassUnit.Pound),
                Shell = new Mass(100, MassUnit.Pound),
                ChargeType = ChargeType.Cordite
            });
            Info.Add(new Info("152/40 A 1888 (ex 152 A) and 152/40A 1890 (ex 152 A 90)")
            {
                Velocity = new Speed(2140, SpeedUnit.FeetPerSecond),
                Calibre = new Length(6, LengthUnit.Inch),
                CalibresOfLength = 40,
                Charge = new Mass(19.4, MassUnit.Pound),
                Shell = new Mass(100, MassUnit.Pound),
                ChargeType = ChargeType.Cordite
            });
            Info.Add(new Info("152/40A 1891 (ex 152 A 91) and 152/40 A (1899 (ex 152 A 99)")
            {
                Velocity = new Speed(2297, SpeedUnit.FeetPerSecond),
                Calibre = new Length(6, LengthUnit.Inch),
                CalibresOfLength = 41.5,
                Charge = new Mass(17.6, MassUnit.Pound),
                Shell = new Mass(100, MassUnit.Pound),
                ChargeType = ChargeType.Cordite
            });
            Info.Add(new Info("120/32A 1885 and 120/32 A 1889 (ex 120 B (c.o) and ex 120 B(s.o)")
            {
                Velocity = new Speed(1900, SpeedUnit.FeetPerSecond),
                Calibre = new Length(4.72, LengthUnit.Inch),
                CalibresOfLength = 32,
                Charge = new Mass(12, MassUnit.Pound),
                Shell = new Mass(36, MassUnit.Pound),
                ChargeType =  ChargeType.Prismatic
            });
            Info.Add(new Info("120/40A 1889 (ex 120A) and ....")
            {
                Velocity = new Speed(2116, SpeedUnit.FeetPerSecond),
                Calibre = new Length(4.72, LengthUnit.Inch),
                CalibresOfLength = 40.6,
                Charge = new Mass(5.5, MassUnit.Pound),
                Shell = new Mass(45, MassUnit.Pound),
                ChargeType =  ChargeType.Ballisite
            });
            // Each figure keeps whichever unit it was given in, and this record pairs a charge in
            // kilograms with a shell in pounds. Anyone reading raw numbers must also read each
            // value's unit, or masses from different records will not compare.
            Info.Add(new Info("16in/45")
            {
                Velocity = new Speed(2486, SpeedUnit.FeetPerSecond),
                Calibre = new Length(16, LengthUnit.Inch),
                CalibresOfLength = 43.8,
                Charge = new Mass(732, MassUnit.Kg),
                Shell = new Mass(2486, MassUnit.Pound),
                ChargeType = ChargeType.Unknown
            });
            // Velocity here is in metres per second, unlike the feet-per-second records above it,
            // so raw velocity numbers across records are not on one scale.
            Info.Add(new Info("14in/52")
            {
                Velocity = new Speed(731.5, SpeedUnit.MetresPerSecond),
                Calibre = new Length(14, LengthUnit.Inch),
                CalibresOfLength = 50.4,
                Charge = new Mass(203, MassUnit.Kg),
                Shell = new Mass(747.8, MassUnit.Kg),
                ChargeType = ChargeType.Unknown
            });
            Info.Add(new Info("12in M1877")
            {
                Velocity = new Speed(570, SpeedUnit.MetresPerSecond),
                Calibre = new Length(12, LengthUnit.Inch),
                CalibresOfLength = 27.0,
                Charge = new Mass(121, MassUnit.Kg),
                Shell = new Mass(331.7, MassUnit.Kg),
                ChargeType = ChargeType.Brown
            });
            Info.Add(new Info("12in/35 M1885 M1877")
            {
                Velocity = new Speed(610, SpeedUnit.MetresPerSecond),
                Calibre = new Length(12, LengthUnit.Inch),
                CalibresOfLength = 35.1,
                Charge = new Mass(147.4, MassUnit.Kg),
                Shell = new Mass(455, MassUnit.Kg),
                ChargeType = ChargeType.Brown
            });
        }
    }

    /// <summary>
    /// One row of the table: a fixed name plus measurement properties that an object initializer
    /// fills in after the constructor runs.
    /// </summary>
    public class Info
    {
        public string Name { get; private set; }
        public Speed Velocity { get; set; }
        public Length Calibre { get; set; }
        /// <summary>
        /// A bare ratio with no unit type, unlike its neighbours. For "381/40 A,V,S 1914" it is
        /// 40.0 alongside a 15-inch Calibre.
        /// </summary>
        public double CalibresOfLength { get; set; }
        public Mass Charge { get; set; }
        public Mass Shell { get; set; }
        /// <summary>
        /// Unknown marks records whose propellant kind is not given. Four of the fourteen records
        /// use it: the 431, 381, 16in and 14in entries.
        /// </summary>
        public ChargeType ChargeType { get; set; }

        /// <summary>
        /// Sets only Name and does not check it, so a null or empty name is accepted. Properties
        /// that an initializer omits keep their default values.
        /// </summary>
        public Info(string name)
        {
            Name = name;
        }

    }
}
