/*
 * Connects the panel's visibility, output-bit edits and export-settings collapse events to its
 * view model, which is read from the root element's DataContext on every access. On load it looks
 * up the export-settings group by name and keeps it in a field. The visibility handler uses that
 * field to decide whether print settings still need saving. Print settings are saved when the
 * export group collapses, or when the panel is hidden while the group is still expanded.
 */
using System.Windows;
using System.Windows.Controls;

namespace GARTENO.UI.Controls.Panels.ReportPanel
{
    public partial class ReportPanel : UserControl
    {
        /// <summary>
        /// Stays null until RootElement_Loaded finds the group, so the visibility handler checks it
        /// before use.
        /// </summary>
        private Grouping.ElementGroup ExportSettingsGroup;

        #region | Constructors |

        /// <summary>
        /// Defines a new report panel.
        /// </summary>
        public ReportPanel()
        {
            InitializeComponent();
        }

        #endregion

        #region | Properties |

        /// <summary>
        /// Exposes the view model of the report panel.
        /// </summary>
        private ReportPanelViewModel ViewModel => rootElement.DataContext as ReportPanelViewModel;

        #endregion

        #region | Methods |

        #region | Methods - Event Handlers |

        private void RootElement_Loaded(object sender, RoutedEventArgs e)
        {
            ExportSettingsGroup = this.FindChildElement<Grouping.ElementGroup>(nameof(PART_ExportSettings));
        }

        #region | Events - Visibility |

        private void ReportPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var newValue = (bool)e.NewValue;
            ViewModel.PanelIsVisible = newValue;
            ViewModel.RequestDataUpdate();

            // Handles hiding with the export group still expanded. A group that was collapsed
            // already had its settings saved by ExportSettings_IsExpandedChanged.
            if (!newValue)
            {
                if (ExportSettingsGroup != null)
                {
                    if (ExportSettingsGroup.IsExpanded)
                    {
                        ViewModel.SavePrintSettings();
                    }
                }
            }
        }

        #endregion

        #region | Outputs |

        private void LiveDataBitOutputs_BitsChangedByUser(object sender, Collections.ItemPropertyChangedEventArgs e)
        {
            // Only the collection index of the item the user changed is forwarded.
            ViewModel.SetBitOutputsValue(e.CollectionIndex);
        }

        #endregion

        #region | Export settings |

        private void ExportSettings_IsExpandedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var newValue = (bool)e.NewValue;
            // Saves only on collapse; expanding the group does nothing.
            if (!newValue)
            {
                ViewModel.SavePrintSettings();
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
