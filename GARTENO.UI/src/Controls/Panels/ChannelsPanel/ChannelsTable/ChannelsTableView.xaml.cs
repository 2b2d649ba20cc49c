/*
 * Shows one table of channel buttons for a single IoType, lets the user select them by clicking or
 * dragging a selection box, and draws coloured rectangles over channel groups. The constructor
 * subscribes to view model property changes and to four message topics, while Grid_Loaded collects
 * the buttons from the visual tree. Mouse down, move and up draw the box, hit-test the buttons
 * inside it, and pass the resulting display names to the view model's Select, Deselect or
 * ReplaceSelection. Message handlers run on the UI dispatcher and update button view models or the
 * group rectangles. Title and TableType are kept in step in both directions between dependency
 * properties and the view model.
 */
using GARTENO.Model.Interfaces.Channels;
using GARTENO.UI.Controls.Panels.ChannelsPanel.ChannelButton;
using GARTENO.Model;
using GARTENO.Model.Channels;
using GARTENO.Model.Messages;
using IXRITOR.Messages;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using GARTENO.Model.Messages.Settings;
using GARTENO.Model.Messages.Dupline;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel.ChannelsTable
{
    /// <summary>
    /// Вьювер ChannelsTableViewModel.
    /// </summary>
    public partial class ChannelsTableView : UserControl
    {
        #region Поля

        /// <summary>
        /// Filled once in Grid_Loaded; select-all, deselect-all and every message handler walk this
        /// list to reach each button's view model.
        /// </summary>
        List<ChannelButtonView> _allChannels;
        /// <summary>
        /// Keyed by DisplayName, so display names must be unique within the table;
        /// UpdateGroupRectanglesVisibility looks up group start and stop buttons here.
        /// </summary>
        Dictionary<string, ChannelButtonView> _allChannelsByNames;

        /// <summary>
        /// Set on press and cleared on release; MouseMove resizes the box only while it is set, and
        /// MouseUp ignores releases without a matching press.
        /// </summary>
        bool mouseDown;
        /// <summary>
        /// Both are in rootElement coordinates; HasClickedOn translates them into an element's
        /// space to tell a click from a drag.
        /// </summary>
        Point mouseDownPos, mouseUpPos;

        /// <summary>
        /// The filtered query from the latest group status message, enumerated again on every
        /// redraw of the rectangles.
        /// </summary>
        IEnumerable<IChannelGroup> _groupsToShow;
        #endregion

        #region Конструктор

        public ChannelsTableView()
        {
            // Must come first: ViewModel reads rootElement.DataContext, and the rectangle fields
            // used below are created here.
            InitializeComponent();

            // rootElement's DataContext must already be a ChannelsTableViewModel at this point,
            // because the as-cast yields null otherwise.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            PopulateGroupRectanglesList();
            SubscribeMessages();
        }

        #endregion

        #region Свойства

        public ChannelsTableViewModel ViewModel => rootElement.DataContext as ChannelsTableViewModel;

        /// <summary>
        /// Copies view model changes into the dependency properties, whose callbacks copy them
        /// back; the loop ends because a property-changed callback fires only when the value
        /// actually differs.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ChannelsTableViewModel.Title):
                    Title = ViewModel.Title;
                    break;
                case nameof(ChannelsTableViewModel.TableType):
                    TableType = ViewModel.TableType;
                    break;
            }
        }

        /// <summary>
        /// Defaults to "TableTitle"; the callback fires only on a real change, so the default is
        /// never pushed into the view model.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(ChannelsTableView), new PropertyMetadata("TableTitle", OnTitlePropertyChanged));
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        private static void OnTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ChannelsTableView).ViewModel.Title = Convert.ToString(e.NewValue);
        }

        /// <summary>
        /// Defaults to the enum's zero value; like Title, the callback pushes only changed values
        /// to the view model.
        /// </summary>
        public static readonly DependencyProperty TableTypeProperty = DependencyProperty.Register(nameof(TableType), typeof(IoType), typeof(ChannelsTableView), new PropertyMetadata(default(IoType), OnTableTypePropertyChanged));
        public IoType TableType
        {
            get => (IoType)GetValue(TableTypeProperty);
            set => SetValue(TableTypeProperty, value);
        }
        private static void OnTableTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var channelsTableView = d as ChannelsTableView;

            // The new value passes through its string form and Enum.TryParse; the view model is
            // updated only when parsing succeeds.
            if (Enum.TryParse(Convert.ToString(e.NewValue), out IoType tableType))
            {
                channelsTableView.ViewModel.TableType = tableType;
            }
        }

        /// <summary>
        /// Defaults to 40, the same lower bound UpdateChannelsSize uses.
        /// </summary>
        public static readonly DependencyProperty ChannelButtonSizeProperty = DependencyProperty.Register(nameof(ChannelButtonSize), typeof(double), typeof(ChannelsTableView), new PropertyMetadata(40d));
        public double ChannelButtonSize
        {
            get => (double)GetValue(ChannelButtonSizeProperty);
            set => SetValue(ChannelButtonSizeProperty, value);
        }


        #endregion

        #region Обработчики событий

        // отрисовка после загрузки
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // 1. Устанавливаем размер ширину заголовков, равную ширине первой строки группы
            this.titleGrid.Width = groupA.DesiredSize.Width;

            // Both collections stay null until the grid has loaded. Messages that arrive earlier
            // are skipped by the handlers below.
            _allChannels = this.FindVisualChildren<ChannelButtonView>().ToList();
            // ToDictionary throws on two buttons with the same DisplayName.
            _allChannelsByNames = _allChannels.ToDictionary(x => x.ViewModel.DisplayName, x => x);
        }

        #region Обработка мыши

        /// <summary>
        /// Starts a selection gesture: the box appears with zero size at the press point, and this
        /// table is marked active in the view model.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            mouseDown = true;
            mouseDownPos = e.GetPosition(rootElement);

            // With the mouse captured, rootElement still receives the release when the pointer
            // leaves the control.
            rootElement.CaptureMouse();

            selectionBox.Margin = new Thickness(mouseDownPos.X, mouseDownPos.Y, 0, 0);
            selectionBox.Width = 0;
            selectionBox.Height = 0;
            selectionBox.Visibility = Visibility.Visible;

            ViewModel.IsActiveTable = true;
        }
        private void Grid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (mouseDown == false)
                return;
            mouseDown = false;

            rootElement.ReleaseMouseCapture();

            // скрываем рамку выделения
            selectionBox.Visibility = Visibility.Collapsed;
            // Unlike the positions in MouseMove, this one is not clamped, so the rectangle may
            // reach outside the control.
            mouseUpPos = e.GetPosition(rootElement);

            bool hasModifierKeys = false;
            bool selectOrDeselectAll = false;

            var selectedChannels = new List<string>();
            var unselectedChannels = new List<string>();

            // Rect accepts the corners in any order; a plain click gives a zero-size rectangle at
            // the pointer.
            var selectionRect = new Rect(mouseDownPos, mouseUpPos); 

            // перебираем каналы, которые входят в рамку выделения
            VisualTreeHelper.HitTest(rootElement, depObj =>
            {
                // Runs for every visited element, but the positions do not change, so the outcome
                // is fixed on the first call: if press and release both fell on SelectAll or
                // DeselectAll, a Click is raised on it and the test stops without touching
                // channels.
                selectOrDeselectAll = RaiseClickEvent(SelectAllBtn) || RaiseClickEvent(DeselectAllBtn);
                if(selectOrDeselectAll)
                {
                    return HitTestFilterBehavior.Stop;
                }

                if (depObj is ChannelButtonView channelBtn)
                {
                    // True means the whole gesture was a click inside this button, so only it is
                    // handled; ContinueSkipChildren keeps the button's inner parts from being
                    // visited again.
                    if(UpdateChannelCheckedState(channelBtn, selectedChannels, unselectedChannels, out hasModifierKeys))
                    {
                        return HitTestFilterBehavior.Stop;
                    }
                    else
                    {
                        return HitTestFilterBehavior.ContinueSkipChildren;
                    }
                }
                else
                    return HitTestFilterBehavior.Continue;
            },
            result =>
            {
                // продолжаем перебор
                return HitTestResultBehavior.Continue;
            },  
            new GeometryHitTestParameters(new RectangleGeometry(selectionRect)));

            // The Click handler has already done the work, so channel selection is skipped.
            if(selectOrDeselectAll)
            {
                return;
            }

            // hasModifierKeys is overwritten for each button hit and stays false if none was hit.
            // With Ctrl or Alt the selection changes step by step; without a modifier the hit set
            // replaces it, even when empty. Example: clicking an already selected button with no
            // modifier puts it in unselectedChannels, so ReplaceSelection gets an empty list.
            if(hasModifierKeys)
            {
                if(selectedChannels.Any())
                    ViewModel.Select(selectedChannels);
                if(unselectedChannels.Any())
                    ViewModel.Deselect(unselectedChannels);
            }
            else
            {
                ViewModel.ReplaceSelection(selectedChannels);
            }
        }


        /// <summary>
        /// The pointer is clamped to the control's bounds, so a pointer at X = -15 puts the box
        /// edge at 0.
        /// </summary>
        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            // выполняем только если кнопка мыши зажата
            if (mouseDown)
            {
                Point mousePos = e.GetPosition(rootElement);

                if (mousePos.X < 0)
                    mousePos.X = 0;
                if (mousePos.Y < 0)
                    mousePos.Y = 0;
                if (mousePos.X > rootElement.ActualWidth)
                    mousePos.X = rootElement.ActualWidth;
                if (mousePos.Y > rootElement.ActualHeight)
                    mousePos.Y = rootElement.ActualHeight;

                // Prevents inverting
                double x = Math.Min(mouseDownPos.X, mousePos.X);
                // Example: press at (100,50), pointer at (40,80) gives margin (40,50), width 60
                // and height 30.
                double width = Math.Abs(mouseDownPos.X - mousePos.X);
                double y = Math.Min(mouseDownPos.Y, mousePos.Y); ;
                double height = Math.Abs(mouseDownPos.Y - mousePos.Y);

                selectionBox.Margin = new Thickness(x, y, 0, 0); // полностью основано на верхнем левом углу
                selectionBox.Width = width;
                selectionBox.Height = height;
            }
        }


        /// <summary>
        /// Chooses the target state: Ctrl adds, Alt removes, and Ctrl wins if both are held.
        /// Without a modifier, a clicked button toggles and dragged-over buttons become selected. A
        /// button that cannot be selected adds no name but still reports a click, so a click on it
        /// stops the hit test.
        /// </summary>
        bool UpdateChannelCheckedState(ChannelButtonView channelBtn, List<string> selectedChannels, List<string> unselectedChannels, out bool hasModifierKeys)
        {
            var modifiers = Keyboard.Modifiers;
            hasModifierKeys = modifiers.HasFlag(ModifierKeys.Control) || modifiers.HasFlag(ModifierKeys.Alt);

            var selectedState = false;
            var hasClickedOn = HasClickedOn(channelBtn);

            if (!channelBtn.ViewModel.CanBeSelected)
                return hasClickedOn;

            if (modifiers.HasFlag(ModifierKeys.Control))
            {
                selectedState = true;
            }
            else if (modifiers.HasFlag(ModifierKeys.Alt))
            {
                selectedState = false;
            }
            else
            {
                if (hasClickedOn)
                    selectedState = !channelBtn.ViewModel.IsSelected;
                else
                    selectedState = true;
            }

            if(selectedState)
            {
                selectedChannels.Add(channelBtn.ViewModel.DisplayName);
            }
            else
            {
                unselectedChannels.Add(channelBtn.ViewModel.DisplayName);
            }

            return hasClickedOn;
        }

        /// <summary>
        /// True only when press and release both lie inside the element's RenderSize rectangle,
        /// after translation into the element's coordinates. It relies on mouseUpPos, so it is
        /// meaningful only after Grid_MouseUp has set it.
        /// </summary>
        public bool HasClickedOn(UIElement uiElement)
        {
            var translatedMouseDownPos = this.rootElement.TranslatePoint(this.mouseDownPos, uiElement);
            var translatedMouseUpPos = this.rootElement.TranslatePoint(this.mouseUpPos, uiElement);

            var elementRect = new Rect(uiElement.RenderSize);
            bool hasClickedOn = elementRect.Contains(translatedMouseDownPos) && elementRect.Contains(translatedMouseUpPos);
            return hasClickedOn;
        }

        public bool RaiseClickEvent(UIElement uiElement)
        {
            bool hasClickedOn = HasClickedOn(uiElement);
            if (hasClickedOn)
            {
                // Raises ButtonBase.ClickEvent directly on the element, based only on the recorded
                // positions.
                uiElement.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
            return hasClickedOn;
        }
        
        /// <summary>
        /// Skips buttons whose view model reports CanBeSelected false.
        /// </summary>
        public void Select(ChannelButtonView channelBtn)
        {
            if (!channelBtn.ViewModel.CanBeSelected)
                return;

            ViewModel.Select(channelBtn.ViewModel.DisplayName);
        }

        /// <summary>
        /// Same guard as Select.
        /// </summary>
        public void Deselect(ChannelButtonView channelBtn)
        {
            if (!channelBtn.ViewModel.CanBeSelected)
                return;

            ViewModel.Deselect(channelBtn.ViewModel.DisplayName);
        }

        #endregion

        private void SelectAllBtn_Click(object sender, RoutedEventArgs e)
        {
            // Only selectable buttons are passed; before load this sequence is null.
            var allSelectableChannels = _allChannels?.Where(ch => ch.ViewModel.CanBeSelected).Select(ch => ch.ViewModel.DisplayName);
            ViewModel.Select(allSelectableChannels);
        }

        private void DeselectAllBtn_Click(object sender, RoutedEventArgs e)
        {
            var allSelectableChannels = _allChannels?.Where(ch => ch.ViewModel.CanBeSelected).Select(ch => ch.ViewModel.DisplayName);
            ViewModel.Deselect(allSelectableChannels);
        }
        // изменилась высота UserControl
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only height drives button size and group layout.
            if (!e.HeightChanged)
                return;

            UpdateChannelsSize();

            // The rectangles follow button positions, which move when the buttons are resized.
            UpdateGroupRectanglesVisibility();
        }

        void UpdateChannelsSize()
        {
            double tableHeight = this.ActualHeight;
            // Example: a height of 960 gives 960 / 19.2 = 50; at 768 or below the size is fixed at
            // 40, which equals 768 / 19.2, so the size does not jump at the threshold.
            double channelButtonSize = (tableHeight > 768) ? tableHeight/19.2 : 40;
            ChannelButtonSize = channelButtonSize;
        }
        #endregion

        #region Группы каналов

        /// <summary>
        /// The n-th group shown uses the n-th rectangle, so the list length caps how many groups
        /// can be drawn at once.
        /// </summary>
        List<Rectangle> m_groupRectangles;

        void PopulateGroupRectanglesList()
        {
            // Repeated calls keep the existing list.
            if (m_groupRectangles is not null)
                return;

            m_groupRectangles = new List<Rectangle>();

            m_groupRectangles.Add(groupRectangle1);
            m_groupRectangles.Add(groupRectangle2);
            m_groupRectangles.Add(groupRectangle3);
            m_groupRectangles.Add(groupRectangle4);
            m_groupRectangles.Add(groupRectangle5);
            m_groupRectangles.Add(groupRectangle6);
            m_groupRectangles.Add(groupRectangle7);
            m_groupRectangles.Add(groupRectangle8);
            m_groupRectangles.Add(groupRectangle9);
            m_groupRectangles.Add(groupRectangle10);
            // no 11
            m_groupRectangles.Add(groupRectangle12);
            m_groupRectangles.Add(groupRectangle13);
            m_groupRectangles.Add(groupRectangle14);
            m_groupRectangles.Add(groupRectangle15);
            m_groupRectangles.Add(groupRectangle16);
        }

        void UpdateGroupRectanglesVisibility()
        {
            // Hiding everything first makes groups missing from the latest message disappear.
            m_groupRectangles.ForEach(x => x.Visibility = Visibility.Hidden);

            if (_groupsToShow is null || _allChannelsByNames is null || _groupsToShow.Count() == 0)
                return;

            int i = 0;
            foreach(var groupRangeToShow in _groupsToShow)
            {
                // Fifteen rectangles exist, so a sixteenth group would index past the list.
                var groupRect = m_groupRectangles[i++];

                var range = groupRangeToShow.GroupRange;

                // Group channel names must match button DisplayNames; a missing name throws
                // KeyNotFoundException.
                var startChannelView = _allChannelsByNames[range.StartChannel.Name];
                var stopChannelView = _allChannelsByNames[range.StopChannel.Name];

                // The rectangle spans from the start button's top-left corner to the stop button's
                // bottom-right corner, both translated into rootElement coordinates.
                Point position = startChannelView.TranslatePoint(new Point(0, 0), rootElement);
                Point bottomRight = stopChannelView.TranslatePoint(new Point(stopChannelView.ActualWidth, stopChannelView.ActualHeight), rootElement);

                double strokeThikness = groupRect.StrokeThickness;

                // Grows the rectangle by one stroke width on every side. Example: corners (10,20)
                // and (130,60) with stroke 2 give Left 8, Top 18, Width 124 and Height 44.
                groupRect.SetValue(Canvas.LeftProperty, position.X - strokeThikness);
                groupRect.SetValue(Canvas.TopProperty, position.Y - strokeThikness);
                groupRect.Width = bottomRight.X - position.X + 2 * strokeThikness;
                groupRect.Height = bottomRight.Y - position.Y + 2 * strokeThikness;

                // The fill uses the protocol's channel colour at a quarter of its alpha.
                var color = ChangeAlpha(groupRangeToShow.ActiveProtocol.ToChannelColor().Color, 0.25);
                groupRect.Fill = new SolidColorBrush(color);

                groupRect.StrokeThickness = strokeThikness;

                groupRect.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Scales alpha and clamps it to 0..255; the byte cast truncates, so A = 255 with
        /// coefficient 0.25 gives 63.75, which becomes 63.
        /// </summary>
        static Color ChangeAlpha(Color color, double alphaCoef)
        {
            return Color.FromArgb((byte)Math.Max(Math.Min(color.A * alphaCoef, 255), 0), color.R, color.G, color.B);
        }
        #endregion

        #region Обработка сообщений

        /// <summary>
        /// Each handler does its work through Dispatcher.Invoke, which blocks the publishing thread
        /// until the UI thread has finished.
        /// </summary>
        private void SubscribeMessages()
        {
            FactoryMessageService.Instance.Subscribe(OnSelectionChangedMsg, "GARTENO.Model.Messages.SelectionChanged", BaseMessageFilter.FilterRules.Match, MessagePriority.High);
            FactoryMessageService.Instance.Subscribe(OnCurrentSettingsMsg, "GARTENO.Model.Messages.UserSettings.Current", BaseMessageFilter.FilterRules.Match, MessagePriority.High);
            FactoryMessageService.Instance.Subscribe(OnNewChannelStatus, "GARTENO.Model.Messages.Dupline.NewChannelStatus", BaseMessageFilter.FilterRules.Match, MessagePriority.High);
            FactoryMessageService.Instance.Subscribe(OnNewGroupStatusMsg, "GARTENO.Model.Messages.Dupline.NewGroupStatus", BaseMessageFilter.FilterRules.Match, MessagePriority.High);
        }

        void OnSelectionChangedMsg(IMessageArgs msgArgs)
        {
            // Other message types on this topic are ignored.
            if(msgArgs?.Message is not SelectionChangedMessage selectionMsg) return;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Buttons are marked only when the message is for this table's type and lists at
                // least one channel; otherwise every button gets ShouldBeSelected false.
                bool isSelected = selectionMsg.ChannelsType == ViewModel.TableType;
                isSelected &= selectionMsg.SelectedChannels is not null && selectionMsg.SelectedChannels.Count() > 0;

                _allChannels?.ForEach(ch => 
                    ch.ViewModel.ShouldBeSelected = isSelected && selectionMsg.SelectedChannels.Any(chName => chName == ch.ViewModel.DisplayName));
            });
        }

        void OnCurrentSettingsMsg(IMessageArgs msgArgs)
        {
            if (msgArgs?.Message is not CurrentSettingsMessage curSettingsMsg) return;
            int numActiveChannels = curSettingsMsg.UserSettings.NumActiveChannels;

            Application.Current.Dispatcher.Invoke(() =>
            {
                _allChannels?.ForEach(ch =>
                {
                    int index = ChannelIdentifier.ConvertToChannelIndex(ch.ViewModel.GroupName, ch.ViewModel.GroupIndex);
                    // A channel is active when its flat index is below the count; with
                    // NumActiveChannels = 10, indexes 0 to 9 are active.
                    ch.ViewModel.IsActive = numActiveChannels > index;
                });
            });
        }
        
        void OnNewChannelStatus(IMessageArgs msgArgs)
        {
            if (msgArgs?.Message is not NewChannelStatusMessage newStatusMsg) return;

            Application.Current.Dispatcher.Invoke(() => 
            {
                // Keeps only statuses for this table's type; a null state list leaves every button
                // unchanged.
                var modifiedChannels = newStatusMsg.NewChannelStates?.Where(x => x.ChannelType == this.TableType);
                if (modifiedChannels is null)
                    return;

                _allChannels?.ForEach(ch =>
                {
                    // Only the first status whose name matches is applied; later entries with the
                    // same name are ignored.
                    var chStatus = modifiedChannels.Where(x => x.ChannelName == ch.ViewModel.DisplayName).FirstOrDefault();
                    if (chStatus is null) return;

                    ch.ViewModel.UpdateCurrentStatus(chStatus);
                });
            });
        }

        void OnNewGroupStatusMsg(IMessageArgs msgArgs)
        {
            if (msgArgs?.Message is not NewGroupStatusMessage newStatusMsg) return;

            Application.Current.Dispatcher.Invoke(() =>
            {
                // A null NewGroupStates makes _groupsToShow null, so the redraw hides every
                // rectangle.
                _groupsToShow = newStatusMsg.NewGroupStates?.Where(x => x.GroupRange.StartChannel.ChannelType == this.TableType);
                UpdateGroupRectanglesVisibility();
            });
        }
        #endregion
    }
}
