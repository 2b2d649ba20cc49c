/*
 * Holds an XML driver's settings: its name, version, driver id with a history of ids, and four
 * variable lists, recording changes through SetProperty. UpdateVarLists brings the Em24 and
 * formula lists in line with per-protocol channel ranges, and skips the work when the
 * configuration id matches the last one. ForceRebuild clears both the lists and that cached id
 * first, so everything is rebuilt. The matching is done in CheckForAddedOrRemovedVars, which
 * keeps, re-attaches, adds or removes variables by range string through callbacks that differ per
 * list. The realtime bit and word lists are fixed grids per IoType, built on first access.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using GARTENO.Model.Channels;
using System.Linq;

using GARTENO.Model.Utils;
using GARTENO.Model.XmlDriver.GuidHistory;
using GARTENO.Model.Interfaces.XmlDriver;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.XmlDriver.Variables;
using GARTENO.Model.XmlDriver.Variables.Formula;
using GARTENO.Model.XmlDriver.Variables.Realtime;
using GARTENO.Model.XmlDriver.Variables.Em24;
using GARTENO.Model.XmlDriver.DriverCreator.Helpers;

// ReSharper disable InvertIf


namespace GARTENO.Model.XmlDriver
{
	public class XmlDriverSettings : ChangesTrackerBase, IXmlDriverSettings
	{
		#region member variables 
		
		/// <summary>
		/// Hides the backing fields in the debugger so only the properties are shown.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _driverConfigName;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _driverVersion;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long _driverGuid;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IList<IEm24Variable> _em24Vars;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IList<IFormulaVariable> _formulaVars;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IList<IRealtimeBitVariable> _realtimeBitVars;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IList<IRealtimeWordVariable> _realtimeWordVars;
		#endregion


		#region constructor\destructor
		public XmlDriverSettings()
		{
			this.Reset();
		}
		#endregion


		#region public properties

		public string DriverConfigName
		{
			get { return _driverConfigName; }
			set { SetProperty(ref _driverConfigName, value); }
		}

		public string DriverVersion
		{
			get { return _driverVersion; }
			set { SetProperty(ref _driverVersion, value); }
		}

		public long DriverGuid
		{
			get { return _driverGuid; }
			set { SetProperty(ref _driverGuid, value); }
		}

		/// <summary>
		/// The add, find and delete methods cast this to List&lt;IGuidHistoryItem&gt;, so it must
		/// be null or that list type for them to work.
		/// </summary>
		public IEnumerable<IGuidHistoryItem> DriverGuidHistory { get; set; }

		/// <summary>
		/// Generates a new id, makes it current and records it; AddGuidToHistory ignores it if it
		/// is already listed.
		/// </summary>
		public void CreateNewGuid()
		{
			DriverGuid = FENTATIA.DataAccess.DriverEditorEngine.Data.DriverIdGenerator.GenerateNewIdDriver();
			AddGuidToHistory(DriverGuid);
		}

		/// <summary>
		/// Does nothing when the id is already listed, so ids never appear twice. It creates the
		/// list on first use and stamps the entry with the local time.
		/// </summary>
		public void AddGuidToHistory(long guid)
		{
			GuidHistoryItem itemExist = GetGuidEntry(guid);
			if (itemExist != null)
			{
				return;
			}

			var newItem = new GuidHistoryItem { CreationTime = DateTime.Now, Guid = guid };

			if (DriverGuidHistory == null)
			{
				DriverGuidHistory = new List<IGuidHistoryItem>();
			}
			(DriverGuidHistory as List<IGuidHistoryItem>).Add(newItem);
		}

		/// <summary>
		/// Returns null when there is no history, when the history is not a List, or when the match
		/// is not a GuidHistoryItem.
		/// </summary>
		private GuidHistoryItem GetGuidEntry(long guid)
		{
			var history = DriverGuidHistory as List<IGuidHistoryItem>;
			var existingItem = history?.Find(x => x.Guid == guid);
			return existingItem as GuidHistoryItem;
		}
		/// <summary>
		/// When the deleted id was the current one, the newest remaining entry by CreationTime
		/// becomes current, or 0 if none remain. For example, with A created before B and B
		/// current, deleting B makes A current.
		/// </summary>
		public void DeleteGuidFromHistory(long guid)
		{
			GuidHistoryItem itemExist = GetGuidEntry(guid);
			if (itemExist == null)
			{
				return;
			}

			var history = DriverGuidHistory as List<IGuidHistoryItem>;
			history.Remove(itemExist);

			if (DriverGuid == guid)
			{
				DriverGuid = history.Count > 0 ?
					history.OrderByDescending(x => x.CreationTime).ElementAt(0).Guid
					: 0;
			}
		}

		/// <summary>
		/// Configuration id of the last update; UpdateVarLists compares against it to skip repeated
		/// work.
		/// </summary>
		public String LastCfgGuid { get; set; }

		public IList<IEm24Variable> Em24Vars
		{
			get
			{
				if (_em24Vars == null)
				{
					_em24Vars = new List<IEm24Variable>();
				}

				return _em24Vars;
			}
			set
			{
				// An equivalent list is ignored, so no change is recorded; the comparison reads
				// the backing field, which may still be null.
				if (_em24Vars.IsEquivalentTo(value))
				{
					return;
				}

				SetProperty(ref _em24Vars, value);
			}
		}

		public IList<IFormulaVariable> FormulaVars
		{
			get
			{
				if (_formulaVars == null)
				{
					_formulaVars = new List<IFormulaVariable>();
				}

				return _formulaVars;
			}
			set
			{
				if (_formulaVars.IsEquivalentTo(value))
				{
					return;
				}

				SetProperty(ref _formulaVars, value);
			}
		}

		public IList<IRealtimeBitVariable> RealtimeBitVars
		{
			get
			{
				if (_realtimeBitVars == null)
				{
					// The first read builds the default grid instead of an empty list.
					_realtimeBitVars = CreateRealtimeBitVarsList();
				}

				return _realtimeBitVars;
			}
			set
			{
				if (_realtimeBitVars.IsEquivalentTo(value))
				{
					return;
				}

				SetProperty(ref _realtimeBitVars, value);
			}
		}

		public IList<IRealtimeWordVariable> RealtimeWordVars
		{
			get
			{
				if (_realtimeWordVars == null)
				{
					_realtimeWordVars = CreateRealtimeWordVarsList();
				}

				return _realtimeWordVars;
			}
			set
			{
				if (_realtimeWordVars.IsEquivalentTo(value))
				{
					return;
				}

				SetProperty(ref _realtimeWordVars, value);
			}
		}

		/// <summary>
		/// Writes the backing fields directly, so no change is recorded for them. The getters then
		/// recreate empty Em24 and formula lists, which are refilled from the ranges. The realtime
		/// grids return to their defaults on next access. Clearing LastCfgGuid stops the guard from
		/// skipping the update.
		/// </summary>
		public void ForceRebuild(IDictionary<String, IEnumerable<IChannelRange>> protocolRanges, string cfgGuid)
		{
			LastCfgGuid = null;
			_em24Vars = null;
			_formulaVars = null;
			_realtimeBitVars = null;
			_realtimeWordVars = null;

			UpdateVarLists(protocolRanges, cfgGuid);

		}

		public void UpdateVarLists(
			IDictionary<string, IEnumerable<IChannelRange>> protocolRanges,
			string cfgGuid)
		{
			// Skips only when a non-empty cached id equals cfgGuid; a null or empty cached id
			// always triggers an update.
			if (!string.IsNullOrEmpty(LastCfgGuid) && LastCfgGuid == cfgGuid)
			{
				return;
			}

			LastCfgGuid = cfgGuid;

			UpdateEm24VarsList(protocolRanges);

			UpdateFormulaVarsList(protocolRanges);
		}

		private void UpdateEm24VarsList(IDictionary<string, IEnumerable<IChannelRange>> protocolRanges)
		{
			// Builds protocol string to lookup of variables keyed by their current range string.
			// An empty key is treated downstream as an already invalidated variable.
			var varsByProtocol = Em24Vars.GroupBy(x => x.VarType).ToDictionary(
				x => x.Key.ToProtocolString(),
				x => x.ToLookup(
					var => var.ChannelsRange.ToStringNotNull(),
					var => var as IBaseVariable)
			 );

			// Only the configured Em24 protocols are reconciled. Ranges of other protocols matter
			// only for the overlap test during removal.
			CheckForAddedOrRemovedVars(Configuration.ConfigurationHelper.XmlDriver.Em24Protocols, protocolRanges, varsByProtocol,
				(protocol, range) =>
				{
					var formulaType = range.ExtractFormulaType();

					Em24Vars.Add(new Em24Variable
					{
						Em24Name = "Em24",
						ChannelsRange = range,
						OriginalChannelsRange = range,
						PublishMode = (formulaType == FormulaType.NoFormula) ? VarModes.Raw : VarModes.Converted,
						Formula = formulaType,
						VarType = ChannelRangeHelper.VarTypeFromRange(range)
					});
				},
				variable =>
				{
					// For a kept variable, formula and publish mode are re-derived from its
					// current range.
					variable.Formula = variable.ChannelsRange.ExtractFormulaType();
					variable.UpdatePublishMode();
				},
				variable => Em24Vars.Remove(variable as IEm24Variable)
			);
		}

		private void UpdateFormulaVarsList(IDictionary<String, IEnumerable<IChannelRange>> protocolRanges)
		{
			// Formula variables are grouped by their own Protocol string rather than by a type
			// mapping.
			var varsByProtocol = FormulaVars.GroupBy(x => x.Protocol).ToDictionary(
				x => x.Key.EnsureNotNull(),
				x => x.ToLookup(
					var => var.ChannelsRange.ToStringNotNull(),
					var => var as IBaseVariable)
			 );

			CheckForAddedOrRemovedVars(Configuration.ConfigurationHelper.XmlDriver.FormulaProtocols, protocolRanges, varsByProtocol,
				(protocol, range) =>
				{
					var formulaType = range.ExtractFormulaType();

					FormulaVars.Add(new FormulaVariable
					{
						VarName = $"{protocol.FormulaVarBaseName()} {range.ToStringNotNull()}",
						Protocol = protocol,
						ChannelsRange = range,
						OriginalChannelsRange = range,
						PublishMode = (formulaType == FormulaType.NoFormula) ? VarModes.Raw : VarModes.Converted,
						Formula = formulaType,
						RawMeasureRange = protocol.ToRawFormulaRange(),
						ConvertedMeasureRange = protocol.ToConvertedFormulaRange()
					});
				},
				variable =>
				{
					variable.Formula = variable.ChannelsRange.ExtractFormulaType();
					variable.UpdatePublishMode();
				},
				variable => FormulaVars.Remove(variable as IFormulaVariable)
			);
		}

		private void CheckForAddedOrRemovedVars(
			string[] protocolsToCheck,
			IDictionary<string, IEnumerable<IChannelRange>> protocolRanges,
			IDictionary<string, ILookup<string, IBaseVariable>> varsByProtocol,
			Action<string, IChannelRange> addVariableAction,
			Action<IBaseVariable> modifyVariableAction,
			Action<IBaseVariable> removeVariableAction)
		{
			// Indexes the offered ranges per protocol by range string; two ranges with the same
			// string in one protocol make ToDictionary throw.
			var rangesByProtocol = protocolRanges.ToDictionary(
				x => x.Key.EnsureNotNull(),
				x => x.Value.ToDictionary(
					range => range.ToStringNotNull(),
					range => range
				)
			);

			foreach (var protocol in protocolsToCheck)
			{
				rangesByProtocol.TryGetValue(protocol, out var varRangesByString);
				varsByProtocol.TryGetValue(protocol, out var vars);

				// Removal candidates, keyed by original range string; if two variables share that
				// string, the later one replaces the earlier.
				var possibleVarsToRemove = new Dictionary<String, IBaseVariable>();

				if (vars != null)
				{

					foreach (var varsByString in vars)
					{
						var varObjStr = varsByString.Key;

						foreach (var @var in varsByString)
						{
							if (@var == null)
							{
								continue;
							}

							if (String.IsNullOrEmpty(varObjStr))
							{
								possibleVarsToRemove[@var.OriginalChannelsRange.ToStringNotNull()] = @var;
							}
							else
							{
								// A range no longer offered, or a protocol with no ranges at all,
								// turns the variable into a removal candidate.
								if (varRangesByString == null || !varRangesByString.ContainsKey(varObjStr))
								{
									// Invalidate the channel range
									@var.ChannelsRange = null;

									possibleVarsToRemove[@var.OriginalChannelsRange.ToStringNotNull()] = @var;
								}
							}

						}
					}
				}

				if (varRangesByString != null)
				{
					foreach (var rangeByStr in varRangesByString)
					{
						var rangeStr = rangeByStr.Key;
						var range = rangeByStr.Value;

						// Ranges with an empty string or a null value are skipped.
						if (string.IsNullOrEmpty(rangeStr))
						{
							continue;
						}

						if (range == null)
						{
							continue;
						}

						if (vars == null || !vars.Contains(rangeStr))
						{
							// A candidate whose original range string equals this offered range
							// gets that range back instead of a duplicate being created. For
							// example, a variable created at R whose range became R2 is
							// re-attached to R when R2 vanishes and R is offered.
							if (possibleVarsToRemove.TryGetValue(rangeStr, out var foundSimilarVar))
							{
								foundSimilarVar.ChannelsRange = range;
								possibleVarsToRemove.Remove(rangeStr);
							}
							else
							{
								addVariableAction(protocol, range);
							}
						}
						else
						{
							// Only the first variable with this range string is updated; any
							// others sharing it are left as they are.
							var var = vars[rangeStr].FirstOrDefault();
							modifyVariableAction(var);
						}
					}
				}

				foreach (var varToRemove in possibleVarsToRemove.Values)
				{
					// A candidate is dropped only if it has no original range, or its original
					// range overlaps a range of another protocol, with symbols included. Other
					// candidates stay in the list with a cleared range.
					if (varToRemove.OriginalChannelsRange == null
						|| protocolRanges.Where(x => x.Key != protocol).SelectMany(x => x.Value).Any(
						x => x.Intersects(varToRemove.OriginalChannelsRange, includeSymbols: true)))
					{
						removeVariableAction(varToRemove);
					}
				}
			}
		}

		private IList<IRealtimeBitVariable> CreateRealtimeBitVarsList()
		{
			var realtimeBitVars = new List<IRealtimeBitVariable>();

			// Makes 128 unpublished, unnamed bit variables, indices 0 to 127, for each IoType
			// value.
			foreach (IoType ioType in Enum.GetValues(typeof(IoType)))
			{
				for (int varIndex = 0; varIndex < 128; varIndex++)
				{
					var realtimeVar = new RealtimeBitVariable
					{
						Identifier = new ChannelIdentifier(varIndex, ioType),
						IsPublished = false,
						VarName = null
					};
					realtimeBitVars.Add(realtimeVar);
				}
			}

			return realtimeBitVars;
		}

		/// <summary>
		/// Makes 8 published word variables per IoType, at descriptor indices 0, 16, 32 and so on
		/// up to 112. The index starts again at 0 for each IoType because it is declared inside the
		/// loop.
		/// </summary>
		private IList<IRealtimeWordVariable> CreateRealtimeWordVarsList()
		{
			const byte descIndex = 0;

			var realtimeWordVars = new List<IRealtimeWordVariable>();

			foreach (IoType ioType in Enum.GetValues(typeof(IoType)))
			{
				int descriptorIndex = descIndex;
				for (int varIndex = 0; varIndex < 8; varIndex++)
				{
					var realtimeVar = new RealtimeWordVariable
					{
						Identifier = new ChannelIdentifier(descriptorIndex, ioType),
						IsPublished = true,
						VarName = null
					};
					realtimeWordVars.Add(realtimeVar);

					descriptorIndex += 16;
				}
			}

			return realtimeWordVars;
		}
		#endregion
	}
}
