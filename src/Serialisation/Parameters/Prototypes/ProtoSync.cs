/*
 * Reads and writes the reflected properties of an object to a SuperSaverBytesWithId store, keyed
 * by each attribute's SaveIndex. Gather builds an AttribSet once per runtime type and caches it in
 * the static dictionary D, which SaveAll, LoadAll and PrototypeSystem all share. SaveAll filters
 * each attribute by the SaveCriteria, then tests its value type in a fixed order and hands it to
 * the matching typed Save helper. LoadAll runs a similar chain: it reads each value with the
 * current one as default and applies the result through the Var's SyncedChange or
 * SetUntypedObject. When a Version is supplied, LoadAll then runs any UpgradeIfDeprecated
 * converters whose range covers it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public static class ProtoSync
	{
		/// <summary>
		/// Cache of attribute sets per runtime type. Within this class entries are only added, by
		/// Gather on a cache miss, and never removed, so each type is reflected once and later
		/// lookups return the same instance.
		/// </summary>
		private static readonly Dictionary<Type, AttribSet> D = new Dictionary<Type, AttribSet>();

		/// <summary>
		/// On a cache miss this builds the set from the type's public properties
		/// (Type.GetProperties with no binding flags) and stores it before returning. A second call
		/// for the same type returns that stored object rather than rebuilding it.
		/// </summary>
		public static AttribSet Gather(Type type)
		{
			AttribSet attribSet;
			bool flag = ProtoSync.D.TryGetValue(type, out attribSet);
			AttribSet result;
			if (flag)
			{
				result = attribSet;
			}
			else
			{
				attribSet = new AttribSet();
				PropertyInfo[] properties = type.GetProperties();
				attribSet.AddAll(properties, 0U, Array.Empty<PropertyInfo>());
				ProtoSync.D[type] = attribSet;
				result = attribSet;
			}
			return result;
		}

		/// <summary>
		/// Writes the float as given, with no uint.MaxValue check. SaveBool, SaveGuid, SaveInt,
		/// SaveUInt32, SaveInt64 and SaveDictionary behave the same way and pass the index straight
		/// to ById.
		/// </summary>
		public static void SaveSlider(SuperSaverBytesWithId toDisk, uint index, float currentValue)
		{
			bool flag;
			toDisk.ById(index, currentValue, out flag);
		}

		public static void SaveBool(SuperSaverBytesWithId toDisk, uint index, bool currentValue)
		{
			bool flag;
			toDisk.ById(index, currentValue, out flag);
		}

		public static void SaveGuid(SuperSaverBytesWithId toDisk, uint index, Guid currentValue)
		{
			bool flag;
			toDisk.ById(index, currentValue, out flag);
		}

		public static void SaveInt(SuperSaverBytesWithId toDisk, uint index, int currentValue)
		{
			bool flag;
			toDisk.ById(index, currentValue, out flag);
		}

		public static void SaveUInt32(SuperSaverBytesWithId toDisk, uint index, uint currentValue)
		{
			bool flag;
			toDisk.ById(index, currentValue, out flag);
		}

		public static void SaveInt64(SuperSaverBytesWithId toDisk, uint index, long currentValue)
		{
			bool flag;
			toDisk.ById(index, currentValue, out flag);
		}

		/// <summary>
		/// uint.MaxValue acts as a no-slot marker here: the write is skipped and nothing for this
		/// attribute reaches the store. SaveDouble, SaveString, SaveColor, SaveColor32, the vector
		/// helpers and SaveComponentId use the same check.
		/// </summary>
		public static void SaveFloat(SuperSaverBytesWithId toDisk, uint index, float currentValue)
		{
			bool flag = index != uint.MaxValue;
			if (flag)
			{
				bool flag2;
				toDisk.ById(index, currentValue, out flag2);
			}
		}

		public static void SaveDouble(SuperSaverBytesWithId toDisk, uint index, double currentValue)
		{
			bool flag = index != uint.MaxValue;
			if (flag)
			{
				bool flag2;
				toDisk.ById(index, currentValue, out flag2);
			}
		}

		public static void SaveString(SuperSaverBytesWithId toDisk, uint index, string currentValue)
		{
			bool flag = index != uint.MaxValue;
			if (flag)
			{
				bool flag2;
				toDisk.ById(index, currentValue, out flag2);
			}
		}

		public static void SaveColor(SuperSaverBytesWithId toDisk, uint index, Color currentValue)
		{
			bool flag = index != uint.MaxValue;
			if (flag)
			{
				bool flag2;
				// The Color is narrowed to Color32 before writing, so each channel is stored in 8
				// bits. For example a red of 0.5 becomes byte 128 and reads back as 128/255, about
				// 0.502.
				toDisk.ById(index, (Color32)currentValue, out flag2);
			}
		}

		public static void SaveColor32(SuperSaverBytesWithId toDisk, uint index, Color32 currentValue)
		{
			bool flag = index != uint.MaxValue;
			if (flag)
			{
				bool flag2;
				toDisk.ById(index, currentValue, out flag2);
			}
		}

		public static void SaveVector3(SuperSaverBytesWithId toDisk, uint index, Vector3 currentValue)
		{
			bool flag = index != uint.MaxValue;
			if (flag)
			{
				bool flag2;
				toDisk.ById(index, currentValue, out flag2);
			}
		}

		public static void SaveVector2(SuperSaverBytesWithId toDisk, uint index, Vector2 currentValue)
		{
			bool flag = index != uint.MaxValue;
			if (flag)
			{
				bool flag2;
				toDisk.ById(index, currentValue, out flag2);
			}
		}

		public static void SaveVector3i(SuperSaverBytesWithId toDisk, uint index, Vector3i currentValue)
		{
			bool flag = index != uint.MaxValue;
			if (flag)
			{
				bool flag2;
				toDisk.ById(index, currentValue, out flag2);
			}
		}

		public static void SaveVector4i(SuperSaverBytesWithId toDisk, uint index, Vector4i currentValue)
		{
			bool flag = index != uint.MaxValue;
			if (flag)
			{
				bool flag2;
				toDisk.ById(index, currentValue, out flag2);
			}
		}

		public static void SaveComponentId(SuperSaverBytesWithId toDisk, uint index, ComponentId currentValue)
		{
			bool flag = index != uint.MaxValue;
			if (flag)
			{
				bool flag2;
				toDisk.ById(index, currentValue, out flag2);
			}
		}

		public static void SaveDictionary(SuperSaverBytesWithId toDisk, uint index, IVarCustomSave currentValue)
		{
			bool flag;
			toDisk.ById(index, currentValue, out flag);
		}

		/// <summary>
		/// The value is read with defaultValue as fallback and then passed through the slider's
		/// Clamp, so whatever limits that ISlider enforces also apply to stored data. No
		/// uint.MaxValue check is made on the index.
		/// </summary>
		public static float LoadSlider(SuperSaverBytesWithId fromDisk, uint index, ISlider sliderData, float defaultValue)
		{
			bool flag;
			return sliderData.Clamp(fromDisk.ById(index, defaultValue, out flag));
		}

		public static bool LoadBool(SuperSaverBytesWithId fromDisk, uint index, bool defaultValue)
		{
			bool flag;
			return fromDisk.ById(index, defaultValue, out flag);
		}

		public static Guid LoadGuid(SuperSaverBytesWithId fromDisk, uint index, Guid defaultValue)
		{
			bool flag;
			return fromDisk.ById(index, defaultValue, out flag);
		}

		public static int LoadInt(SuperSaverBytesWithId fromDisk, uint index, int defaultValue)
		{
			bool flag;
			return fromDisk.ById(index, defaultValue, out flag);
		}

		public static uint LoadUInt32(SuperSaverBytesWithId fromDisk, uint index, uint defaultValue)
		{
			bool flag;
			return fromDisk.ById(index, defaultValue, out flag);
		}

		public static long LoadInt64(SuperSaverBytesWithId fromDisk, uint index, long defaultValue)
		{
			bool flag;
			return fromDisk.ById(index, defaultValue, out flag);
		}

		/// <summary>
		/// For the uint.MaxValue no-slot index this returns defaultValue without touching the
		/// store, which matches SaveFloat never writing that slot. Otherwise the result is whatever
		/// ById returns for the index given defaultValue. The other guarded Load helpers follow
		/// this same shape.
		/// </summary>
		public static float LoadFloat(SuperSaverBytesWithId fromDisk, uint index, float defaultValue)
		{
			bool flag = index != uint.MaxValue;
			float result;
			if (flag)
			{
				bool flag2;
				result = fromDisk.ById(index, defaultValue, out flag2);
			}
			else
			{
				result = defaultValue;
			}
			return result;
		}

		public static double LoadDouble(SuperSaverBytesWithId fromDisk, uint index, double defaultValue)
		{
			bool flag = index != uint.MaxValue;
			double result;
			if (flag)
			{
				bool flag2;
				result = fromDisk.ById(index, defaultValue, out flag2);
			}
			else
			{
				result = defaultValue;
			}
			return result;
		}

		public static string LoadString(SuperSaverBytesWithId fromDisk, uint index, string defaultValue)
		{
			bool flag = index != uint.MaxValue;
			string result;
			if (flag)
			{
				bool flag2;
				result = fromDisk.ById(index, defaultValue, out flag2);
			}
			else
			{
				result = defaultValue;
			}
			return result;
		}

		public static IVarCustomSave LoadDictionary(SuperSaverBytesWithId fromDisk, uint index, IVarCustomSave defaultValue)
		{
			bool flag;
			return fromDisk.ById(index, defaultValue, out flag);
		}

		/// <summary>
		/// The default is converted to Color32 for the read, and the Color32 result converts back
		/// implicitly. A loaded Color therefore carries 8-bit channel precision, while the
		/// uint.MaxValue path returns defaultValue at full float precision.
		/// </summary>
		public static Color LoadColor(SuperSaverBytesWithId fromDisk, uint index, Color defaultValue)
		{
			bool flag = index != uint.MaxValue;
			Color result;
			if (flag)
			{
				bool flag2;
				result = fromDisk.ById(index, (Color32)defaultValue, out flag2);
			}
			else
			{
				result = defaultValue;
			}
			return result;
		}

		public static Color32 LoadColor32(SuperSaverBytesWithId fromDisk, uint index, Color32 defaultValue)
		{
			bool flag = index != uint.MaxValue;
			Color32 result;
			if (flag)
			{
				bool flag2;
				result = fromDisk.ById(index, defaultValue, out flag2);
			}
			else
			{
				result = defaultValue;
			}
			return result;
		}

		public static Vector3 LoadVector3(SuperSaverBytesWithId fromDisk, uint index, Vector3 defaultValue)
		{
			bool flag = index != uint.MaxValue;
			Vector3 result;
			if (flag)
			{
				bool flag2;
				result = fromDisk.ById(index, defaultValue, out flag2);
			}
			else
			{
				result = defaultValue;
			}
			return result;
		}

		public static Vector2 LoadVector2(SuperSaverBytesWithId fromDisk, uint index, Vector2 defaultValue)
		{
			bool flag = index != uint.MaxValue;
			Vector2 result;
			if (flag)
			{
				bool flag2;
				result = fromDisk.ById(index, defaultValue, out flag2);
			}
			else
			{
				result = defaultValue;
			}
			return result;
		}

		public static Vector3i LoadVector3i(SuperSaverBytesWithId fromDisk, uint index, Vector3i defaultValue)
		{
			bool flag = index != uint.MaxValue;
			Vector3i result;
			if (flag)
			{
				bool flag2;
				result = fromDisk.ById(index, defaultValue, out flag2);
			}
			else
			{
				result = defaultValue;
			}
			return result;
		}

		public static Vector4i LoadVector4i(SuperSaverBytesWithId fromDisk, uint index, Vector4i defaultValue)
		{
			bool flag = index != uint.MaxValue;
			Vector4i result;
			if (flag)
			{
				bool flag2;
				result = fromDisk.ById(index, defaultValue, out flag2);
			}
			else
			{
				result = defaultValue;
			}
			return result;
		}

		/// <summary>
		/// Unlike SaveComponentId, this makes no uint.MaxValue check, so that index is passed to
		/// ById like any other.
		/// </summary>
		public static ComponentId LoadComponentId(SuperSaverBytesWithId fromDisk, uint index, ComponentId defaultValue)
		{
			bool flag;
			return fromDisk.ById(index, defaultValue, out flag);
		}

		/// <summary>
		/// Writes each attribute of obj that passes the criteria filter. For each attribute it
		/// first decides whether to skip, then calls the Save helper of the first type test that
		/// matches. A value that matches no test is logged as an error and left out, and the loop
		/// carries on with the next attribute.
		/// </summary>
		public static void SaveAll(SuperSaverBytesWithId toDisk, object obj, SaveCriteria criteria)
		{
			// Gather is keyed by the runtime type, so a derived object is saved with its own
			// attribute set rather than that of the declared type.
			AttribSet attribSet = ProtoSync.Gather(obj.GetType());
			foreach (IAttrib attrib in attribSet.Attributes)
			{
				// flag forces a write when the set holds unsorted data and this attribute has no
				// save slot (SaveIndex is uint.MaxValue). It overrides the "unchanged" and "still
				// default" skips below, but not the CopyPaste, Sync or DontSave checks.
				bool flag = attribSet.ContainsUnsortedData && attrib.SaveIndex == uint.MaxValue;
				// Copy-paste keeps only attributes whose modifier has CopyPaste set, whether or
				// not they changed or hold defaults. A criteria value matching none of the three
				// branches filters nothing, so every attribute is written.
				bool flag2 = criteria == SaveCriteria.CopyPastingOfEverything;
				if (flag2)
				{
					bool copyPaste = attrib.ModifierAttribute.CopyPaste;
					if (!copyPaste)
					{
						continue;
					}
				}
				else
				{
					// Multiplayer sync needs two things: the attribute must report HasChanged for
					// obj (or flag must force it), and its modifier must be marked Sync. Failing
					// either test skips it.
					bool flag3 = criteria == SaveCriteria.MultiplayerSyncOfChanges;
					if (flag3)
					{
						bool flag4 = !attrib.HasChanged(obj) && !flag;
						if (flag4)
						{
							continue;
						}
						bool sync = attrib.ModifierAttribute.Sync;
						if (!sync)
						{
							continue;
						}
					}
					else
					{
						// For saving, DontSave attributes are always skipped and SaveNonDefault
						// attributes are skipped while IsDefault holds; any other Save modifier
						// writes unconditionally. PrototypeSystem.Load covers the omitted defaults
						// by calling ResetToDefault before LoadAll.
						bool flag5 = criteria == SaveCriteria.SavingOfNonDefaultValues;
						if (flag5)
						{
							bool flag6 = attrib.ModifierAttribute.Save == SaveModifier.DontSave;
							if (flag6)
							{
								continue;
							}
							bool flag7 = attrib.ModifierAttribute.Save == SaveModifier.SaveNonDefault;
							if (flag7)
							{
								bool flag8 = attrib.IsDefault(obj) && !flag;
								if (flag8)
								{
									continue;
								}
							}
						}
					}
				}
				IVarCustomSave varCustomSave;
				// Custom-save values are tested first and written whole through SaveDictionary, so
				// none of the later type tests apply to them.
				bool flag10 = attrib.IsVarExtensionOf(obj, out varCustomSave);
				if (flag10)
				{
					ProtoSync.SaveDictionary(toDisk, attrib.SaveIndex, varCustomSave);
				}
				else
				{
					float currentValue = 0f;
					// A float carrying SliderAttribute must be caught before the plain float test
					// below, or it would go through SaveFloat instead. The two writers differ in
					// that SaveFloat skips the uint.MaxValue index.
					bool flag11 = attrib.Attribute is SliderAttribute && attrib.Is(obj, out currentValue);
					if (flag11)
					{
						ProtoSync.SaveSlider(toDisk, attrib.SaveIndex, currentValue);
					}
					else
					{
						float num;
						// From here on, the first Is test that succeeds picks the writer. Order
						// therefore decides the encoding for any value that more than one test
						// could accept, and a new type must be placed in the chain with that in
						// mind.
						bool flag12 = attrib.Is(obj, out num);
						if (flag12)
						{
							ProtoSync.SaveFloat(toDisk, attrib.SaveIndex, num);
						}
						else
						{
							double currentValue2;
							bool flag13 = attrib.Is(obj, out currentValue2);
							if (flag13)
							{
								ProtoSync.SaveDouble(toDisk, attrib.SaveIndex, currentValue2);
							}
							else
							{
								bool currentValue3;
								bool flag14 = attrib.Is(obj, out currentValue3);
								if (flag14)
								{
									ProtoSync.SaveBool(toDisk, attrib.SaveIndex, currentValue3);
								}
								else
								{
									Guid currentValue4;
									bool flag15 = attrib.Is(obj, out currentValue4);
									if (flag15)
									{
										ProtoSync.SaveGuid(toDisk, attrib.SaveIndex, currentValue4);
									}
									else
									{
										uint currentValue5;
										bool flag16 = attrib.Is(obj, out currentValue5);
										if (flag16)
										{
											ProtoSync.SaveUInt32(toDisk, attrib.SaveIndex, currentValue5);
										}
										else
										{
											int currentValue6;
											bool flag17 = attrib.Is(obj, out currentValue6);
											if (flag17)
											{
												ProtoSync.SaveInt(toDisk, attrib.SaveIndex, currentValue6);
											}
											else
											{
												Color32 currentValue7;
												// Color32 is tested before Color here, while LoadAll
												// checks them in the opposite order.
												bool flag18 = attrib.Is(obj, out currentValue7);
												if (flag18)
												{
													ProtoSync.SaveColor32(toDisk, attrib.SaveIndex, currentValue7);
												}
												else
												{
													Color currentValue8;
													bool flag19 = attrib.Is(obj, out currentValue8);
													if (flag19)
													{
														ProtoSync.SaveColor(toDisk, attrib.SaveIndex, currentValue8);
													}
													else
													{
														int currentValue9;
														// Enums are written as their int value through
														// SaveInt, sharing the int encoding. LoadAll reads
														// them back with LoadInt and assigns them through
														// SetUntypedObject.
														bool flag20 = attrib.IsEnum(obj, out currentValue9);
														if (flag20)
														{
															ProtoSync.SaveInt(toDisk, attrib.SaveIndex, currentValue9);
														}
														else
														{
															Vector3 currentValue10;
															bool flag21 = attrib.Is(obj, out currentValue10);
															if (flag21)
															{
																ProtoSync.SaveVector3(toDisk, attrib.SaveIndex, currentValue10);
															}
															else
															{
																Vector3i currentValue11;
																bool flag22 = attrib.Is(obj, out currentValue11);
																if (flag22)
																{
																	ProtoSync.SaveVector3i(toDisk, attrib.SaveIndex, currentValue11);
																}
																else
																{
																	Vector4i currentValue12;
																	bool flag23 = attrib.Is(obj, out currentValue12);
																	if (flag23)
																	{
																		ProtoSync.SaveVector4i(toDisk, attrib.SaveIndex, currentValue12);
																	}
																	else
																	{
																		ComponentId currentValue13;
																		bool flag24 = attrib.Is(obj, out currentValue13);
																		if (flag24)
																		{
																			ProtoSync.SaveComponentId(toDisk, attrib.SaveIndex, currentValue13);
																		}
																		else
																		{
																			Vector2 currentValue14;
																			bool flag25 = attrib.Is(obj, out currentValue14);
																			if (flag25)
																			{
																				ProtoSync.SaveVector2(toDisk, attrib.SaveIndex, currentValue14);
																			}
																			else
																			{
																				IOneDoubleToSave oneDoubleToSave;
																				// An IOneDoubleToSave extension is stored as the
																				// single double it exposes through OurDoubleToSave.
																				bool flag26 = attrib.IsExtensionOf(obj, out oneDoubleToSave);
																				if (flag26)
																				{
																					ProtoSync.SaveDouble(toDisk, attrib.SaveIndex, oneDoubleToSave.OurDoubleToSave);
																				}
																				else
																				{
																					string currentValue15;
																					bool flag27 = attrib.Is(obj, out currentValue15);
																					if (flag27)
																					{
																						ProtoSync.SaveString(toDisk, attrib.SaveIndex, currentValue15);
																					}
																					else
																					{
																						long currentValue16;
																						bool flag28 = attrib.Is(obj, out currentValue16);
																						if (flag28)
																						{
																							ProtoSync.SaveInt64(toDisk, attrib.SaveIndex, currentValue16);
																						}
																						else
																						{
																							// A property type with no matching test is reported
																							// in game and contributes nothing to the stream.
																							AdvLogger.LogError(string.Format("We have found a type we do not know how to save: {0}", attrib), LogOptions._AlertDevInGame);
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies stored values to obj's attributes one at a time. Each read passes the
		/// attribute's current value as the default, and the result is pushed back through the Var
		/// with SyncedChange, or with SetUntypedObject for enums and IOneDoubleToSave, carrying
		/// criteria along. Unrecognised types are logged as warnings and keep their value.
		/// </summary>
		public static void LoadAll(SuperSaverBytesWithId fromDisk, object obj, SaveCriteria criteria, Version version = null)
		{
			AttribSet attribSet = ProtoSync.Gather(obj.GetType());
			foreach (IAttrib attrib in attribSet.Attributes)
			{
				IVarCustomSave varToSync;
				bool flag = attrib.IsVarExtensionOf(obj, out varToSync);
				if (flag)
				{
					IVarCustomSave loadedValue = ProtoSync.LoadDictionary(fromDisk, attrib.SaveIndex, varToSync);
				}
				else
				{
					float defaultValue = 0f;
					SliderAttribute sliderData;
					// The cast both detects a SliderAttribute and keeps it for LoadSlider's Clamp.
					// Is also fetches the current float, which serves as the fallback.
					bool flag2 = (sliderData = (attrib.Attribute as SliderAttribute)) != null && attrib.Is(obj, out defaultValue);
					if (flag2)
					{
						float loadedValue2 = ProtoSync.LoadSlider(fromDisk, attrib.SaveIndex, sliderData, defaultValue);
						attrib.GetVar<float>(obj).SyncedChange(loadedValue2, criteria);
					}
					else
					{
						float defaultValue2;
						bool flag3 = attrib.Is(obj, out defaultValue2);
						if (flag3)
						{
							float loadedValue3 = ProtoSync.LoadFloat(fromDisk, attrib.SaveIndex, defaultValue2);
							attrib.GetVar<float>(obj).SyncedChange(loadedValue3, criteria);
						}
						else
						{
							double defaultValue3;
							bool flag4 = attrib.Is(obj, out defaultValue3);
							if (flag4)
							{
								double loadedValue4 = ProtoSync.LoadDouble(fromDisk, attrib.SaveIndex, defaultValue3);
								attrib.GetVar<double>(obj).SyncedChange(loadedValue4, criteria);
							}
							else
							{
								bool defaultValue4;
								bool flag5 = attrib.Is(obj, out defaultValue4);
								if (flag5)
								{
									bool loadedValue5 = ProtoSync.LoadBool(fromDisk, attrib.SaveIndex, defaultValue4);
									attrib.GetVar<bool>(obj).SyncedChange(loadedValue5, criteria);
								}
								else
								{
									Guid defaultValue5;
									bool flag6 = attrib.Is(obj, out defaultValue5);
									if (flag6)
									{
										Guid loadedValue6 = ProtoSync.LoadGuid(fromDisk, attrib.SaveIndex, defaultValue5);
										attrib.GetVar<Guid>(obj).SyncedChange(loadedValue6, criteria);
									}
									else
									{
										uint defaultValue6;
										bool flag7 = attrib.Is(obj, out defaultValue6);
										if (flag7)
										{
											uint loadedValue7 = ProtoSync.LoadUInt32(fromDisk, attrib.SaveIndex, defaultValue6);
											attrib.GetVar<uint>(obj).SyncedChange(loadedValue7, criteria);
										}
										else
										{
											int defaultValue7;
											bool flag8 = attrib.Is(obj, out defaultValue7);
											if (flag8)
											{
												int loadedValue8 = ProtoSync.LoadInt(fromDisk, attrib.SaveIndex, defaultValue7);
												attrib.GetVar<int>(obj).SyncedChange(loadedValue8, criteria);
											}
											else
											{
												Color defaultValue8;
												bool flag9 = attrib.Is(obj, out defaultValue8);
												if (flag9)
												{
													Color loadedValue9 = ProtoSync.LoadColor(fromDisk, attrib.SaveIndex, defaultValue8);
													attrib.GetVar<Color>(obj).SyncedChange(loadedValue9, criteria);
												}
												else
												{
													Color32 defaultValue9;
													bool flag10 = attrib.Is(obj, out defaultValue9);
													if (flag10)
													{
														Color32 loadedValue10 = ProtoSync.LoadColor32(fromDisk, attrib.SaveIndex, defaultValue9);
														attrib.GetVar<Color32>(obj).SyncedChange(loadedValue10, criteria);
													}
													else
													{
														int defaultValue10;
														bool flag11 = attrib.IsEnum(obj, out defaultValue10);
														if (flag11)
														{
															int loadedValue11 = ProtoSync.LoadInt(fromDisk, attrib.SaveIndex, defaultValue10);
															// Enums have no typed Var path, so the loaded int
															// goes through the untyped setter on the base Var.
															attrib.GetBase(obj).SetUntypedObject(loadedValue11, criteria);
														}
														else
														{
															Vector3 defaultValue11;
															bool flag12 = attrib.Is(obj, out defaultValue11);
															if (flag12)
															{
																Vector3 loadedValue12 = ProtoSync.LoadVector3(fromDisk, attrib.SaveIndex, defaultValue11);
																attrib.GetVar<Vector3>(obj).SyncedChange(loadedValue12, criteria);
															}
															else
															{
																Vector3i defaultValue12;
																bool flag13 = attrib.Is(obj, out defaultValue12);
																if (flag13)
																{
																	Vector3i loadedValue13 = ProtoSync.LoadVector3i(fromDisk, attrib.SaveIndex, defaultValue12);
																	attrib.GetVar<Vector3i>(obj).SyncedChange(loadedValue13, criteria);
																}
																else
																{
																	Vector4i defaultValue13;
																	bool flag14 = attrib.Is(obj, out defaultValue13);
																	if (flag14)
																	{
																		Vector4i loadedValue14 = ProtoSync.LoadVector4i(fromDisk, attrib.SaveIndex, defaultValue13);
																		attrib.GetVar<Vector4i>(obj).SyncedChange(loadedValue14, criteria);
																	}
																	else
																	{
																		ComponentId defaultValue14;
																		bool flag15 = attrib.Is(obj, out defaultValue14);
																		if (flag15)
																		{
																			ComponentId loadedValue15 = ProtoSync.LoadComponentId(fromDisk, attrib.SaveIndex, defaultValue14);
																			attrib.GetVar<ComponentId>(obj).SyncedChange(loadedValue15, criteria);
																		}
																		else
																		{
																			Vector2 defaultValue15;
																			bool flag16 = attrib.Is(obj, out defaultValue15);
																			if (flag16)
																			{
																				Vector2 loadedValue16 = ProtoSync.LoadVector2(fromDisk, attrib.SaveIndex, defaultValue15);
																				attrib.GetVar<Vector2>(obj).SyncedChange(loadedValue16, criteria);
																			}
																			else
																			{
																				IOneDoubleToSave oneDoubleToSave;
																				bool flag17 = attrib.IsExtensionOf(obj, out oneDoubleToSave);
																				if (flag17)
																				{
																					// The current double from OurDoubleToSave is the
																					// fallback, and the result is written back untyped
																					// through SetUntypedObject.
																					double loadedValue17 = ProtoSync.LoadDouble(fromDisk, attrib.SaveIndex, oneDoubleToSave.OurDoubleToSave);
																					attrib.GetBase(obj).SetUntypedObject(loadedValue17, criteria);
																				}
																				else
																				{
																					string defaultValue16;
																					bool flag18 = attrib.Is(obj, out defaultValue16);
																					if (flag18)
																					{
																						string loadedValue18 = ProtoSync.LoadString(fromDisk, attrib.SaveIndex, defaultValue16);
																						attrib.GetVar<string>(obj).SyncedChange(loadedValue18, criteria);
																					}
																					else
																					{
																						long defaultValue17;
																						bool flag19 = attrib.Is(obj, out defaultValue17);
																						if (flag19)
																						{
																							long loadedValue19 = ProtoSync.LoadInt64(fromDisk, attrib.SaveIndex, defaultValue17);
																							attrib.GetVar<long>(obj).SyncedChange(loadedValue19, criteria);
																						}
																						else
																						{
																							// Unlike SaveAll, which logs an unknown type as an
																							// error, this logs a warning; the property keeps its
																							// current value.
																							AdvLogger.LogWarning(string.Format("We have found a type we do not know how to load: {0}", attrib), LogOptions._AlertDevInGame);
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				// Upgrades run after this attribute's load, whichever branch handled it, and are
				// skipped entirely when no version is given.
				bool flag20 = version != null;
				if (flag20)
				{
					// Each UpgradeIfDeprecated on the property is checked on its own, so several
					// ranges can apply during one load.
					object[] customAttributes = attrib.Property.GetCustomAttributes(typeof(UpgradeIfDeprecated), false);
					foreach (object obj2 in customAttributes)
					{
						UpgradeIfDeprecated upgradeIfDeprecated = (UpgradeIfDeprecated)obj2;
						// Both bounds are inclusive. With From 1.0 and To 1.2, a version of 1.2
						// converts, but 1.2.0 does not, because System.Version ranks an unset
						// component below 0.
						bool flag21 = version >= upgradeIfDeprecated.From && version <= upgradeIfDeprecated.To;
						if (flag21)
						{
							// Convert receives the property's value read after loading, so it
							// works on the freshly loaded state.
							upgradeIfDeprecated.Convert(attrib.Property.GetValue(obj));
						}
					}
				}
			}
		}
	}
}
