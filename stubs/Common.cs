// Stand-in for the host program's shared library (Ixtelin.Synapse3.Common): settings, the current
// device, utility functions, plug-in callbacks and navigation history, with the members the
// plug-in calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using Newtonsoft.Json;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>A connected device as the host program knows it.</summary>
    public class DeviceInfo : Contract.Common.Device
    {
    }

    public class ApplicationSetting
    {
        public static ApplicationSetting _instance = new ApplicationSetting();

        public static ApplicationSetting GetApplicationSettingInstance() { return _instance; }

        public DeviceInfo CurrentDevice { get; set; }
        public Contract.Common.Profile ActiveProfile { get; set; }
        public ObservableCollection<DeviceInfo> PlugedDevices { get; } = new ObservableCollection<DeviceInfo>();
        public bool WindowsHighContrastTheme { get; set; }
        public bool IsHypershiftFirstLoad { get; set; }
        public bool IsBasicMode { get; set; }
        public string ButtonAction { get; set; }
        public string CurrentCulture { get; set; } = "en-US";
        public Dictionary<string, string> EnglishDictionary { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> OthersDictionary { get; } = new Dictionary<string, string>();
    }

    /// <summary>Raises PropertyChanged for the models the views bind to.</summary>
    public class ObservableObjectModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            OnPropertyChanged(propertyName);
        }
    }

    /// <summary>The fixed text of an enum member, which GetStringValue returns.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value) { Value = value; }
        public string Value { get; }
    }

    public interface ICustomizeView
    {
        void AssignmentBinding();
    }

    /// <summary>Members of the plug-in that the host's navigation reads.</summary>
    public interface CommonNavigationalPropertiesInterface
    {
        int SelectedTab { set; }
        string SelectedGrid { set; }
        int IsBackForward { get; set; }
        bool IsMouseDown { get; set; }
        bool IsMouseUp { get; set; }
        bool IsFirstRun { get; set; }
    }

    /// <summary>Members of the plug-in that the host's macro module calls.</summary>
    public interface IMacro
    {
        string getDefaultKey();
        List<Contract.Common.Profile> GetDeviceProfiles(long handle);
        void SetMappings(Contract.MappingsLib.Mappings mappings);
        void UpdateMacroSettings(string assignment);
    }

    /// <summary>Shared top views by device; the stand-in host has none, so each plug-in shows its own.</summary>
    public static class TopViewLoader
    {
        public static ICustomizeView GetCommonTopViewControl(DeviceInfo device) { return null; }
    }

    public enum CallBackType
    {
        SaveButtonClickCheckCallBack
    }

    public enum PluginCode
    {
        IXTELIN_CHROMA_MODULE
    }

    public static class Constants
    {
        public const string IXTELIN_MACRO_MODULE = "IXTELIN_MACRO_MODULE";
        public const string IXTELIN_CHROMA_MODULE = "IXTELIN_CHROMA_MODULE";
    }

    public class PluginModel
    {
        public string Name { get; set; }
        public string PluginCode { get; set; }
        public string Type { get; set; }
    }

    public class UserNavigationModel
    {
        public string MenuItem { get; set; }
        public string SubMenuItem { get; set; }
        public int SubMenuItemIndex { get; set; }
        public bool IsCurrent { get; set; }
        public string DeviceName { get; set; }
        public Contract.Common.Device DeviceInfo { get; set; }
    }

    public class UserNavigationHistory
    {
        private static readonly UserNavigationHistory instance = new UserNavigationHistory();
        public static UserNavigationHistory GetInstance() { return instance; }
        public List<UserNavigationModel> UserNavigation { get; } = new List<UserNavigationModel>();
        public bool IsHistoryUpdate { get; set; }
    }

    public static class ObjectExtensions
    {
        private static readonly JsonSerializerSettings copySettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        /// <summary>A deep copy that keeps the runtime type; event subscribers are not copied.</summary>
        public static T Copy<T>(this T source)
        {
            if (source == null)
                return default(T);
            string json = JsonConvert.SerializeObject(source, source.GetType(), copySettings);
            return (T)JsonConvert.DeserializeObject(json, source.GetType(), copySettings);
        }

        public static T As<T>(this object source) where T : class
        {
            return source as T;
        }

        /// <summary>The value of the named property of an object whose type the caller can't name; null when it has none.</summary>
        internal static object Property(this object source, string name)
        {
            return source == null ? null : TypeDescriptor.GetProperties(source)[name]?.GetValue(source);
        }
    }

    public static class UtilityFunctions
    {
        private static Func<object, bool> currentPluginCallBack;

        public static event Action LanguageChange;
        public static event Action MacroDataLoaded;

        public static Dictionary<string, int> pluginListDictionary { get; } = new Dictionary<string, int>();

        public static void RaiseMacroDataLoadedEvent() { MacroDataLoaded?.Invoke(); }

        public static void SetCurrentPluginCallBack(CallBackType type, Func<object, bool> callBack) { currentPluginCallBack = callBack; }

        public static void RemoveCurrentPluginCallBack() { currentPluginCallBack = null; }

        /// <summary>The host's save check, as before it closes: true when the plug-in asks to stay; false with no callback.</summary>
        public static bool InvokeCurrentPluginCallBack() { return currentPluginCallBack?.Invoke(null) ?? false; }

        /// <summary>Saves the settings; the stand-in host keeps them in memory only.</summary>
        public static void UpdateSetting() { }

        /// <summary>The first-declared member of the value, so that a value's aliases share its texts.</summary>
        private static FieldInfo Member(Enum value)
        {
            return value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => Equals(f.GetValue(null), value));
        }

        /// <summary>The member's string value where it declares one, else its name.</summary>
        public static string GetStringValue(Enum value)
        {
            var member = Member(value);
            return member?.GetCustomAttribute<StringValueAttribute>()?.Value ?? member?.Name ?? value.ToString();
        }

        /// <summary>The host's string for the enum member, or its name when the host has none.</summary>
        public static string GetLocalizedValue(Enum value)
        {
            string name = Member(value)?.Name ?? value.ToString();
            return Application.Current?.TryFindResource(name)?.ToString() ?? name;
        }

        public static Contract.Common.Device ConvertDevice(DeviceInfo device)
        {
            if (device == null)
                return null;
            return new Contract.Common.Device { Handle = device.Handle, Name = device.Name, Product_ID = device.Product_ID, Edition_ID = device.Edition_ID, Layout = device.Layout };
        }

        /// <summary>Adds the device's name strings to the host resources; the stand-in host has none to add.</summary>
        public static void AddDeviceResources(Contract.Common.Device device) { }

        public static void Sort<T>(Collection<T> collection, Comparison<T> comparison)
        {
            var sorted = collection.ToList();
            sorted.Sort(comparison);
            collection.Clear();
            foreach (var item in sorted)
                collection.Add(item);
        }

        public static void UpdateProductNamePosition(bool isButtonListVisible, bool isButtonActionVisible) { }

        /// <summary>Opens or closes a side panel of the customize view. A closed panel is hidden but keeps its
        /// place in layout, so its lists still have their item containers.</summary>
        public static void ShowHideButtonMapping(FrameworkElement panel, bool show, bool isButtonListVisible, bool isButtonActionVisible, FrameworkElement dummy = null, int width = 227)
        {
            panel.Visibility = show ? Visibility.Visible : Visibility.Hidden;
            if (dummy != null)
                dummy.Visibility = isButtonListVisible || isButtonActionVisible ? Visibility.Collapsed : Visibility.Visible;
        }

        public static void TraceAndUpdateUserNavigationHistory(UserNavigationModel model, int backForward)
        {
            var history = UserNavigationHistory.GetInstance();
            foreach (var entry in history.UserNavigation)
                entry.IsCurrent = false;
            history.UserNavigation.Add(model);
            history.IsHistoryUpdate = true;
        }

        public static T FindElementByName<T>(this DependencyObject parent, string name) where T : FrameworkElement
        {
            return FindVisualChildren<T>(parent).FirstOrDefault(e => e.Name == name);
        }

        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            return FindVisualChildren<T>(parent).FirstOrDefault();
        }

        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                yield break;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T match)
                    yield return match;
                foreach (var descendant in FindVisualChildren<T>(child))
                    yield return descendant;
            }
        }

        /// <summary>False for a key-up the recorder must ignore: one that arrives with no key.</summary>
        public static bool ValidateKeyUp(Gma.System.MouseKeyHook.KeyEventArgsExt e)
        {
            return e.KeyCode != System.Windows.Forms.Keys.None;
        }

        /// <summary>True when the recorded key must not reach other programs: the Windows keys and the application key.</summary>
        public static bool IsHandleKeyDown(Gma.System.MouseKeyHook.KeyEventArgsExt e)
        {
            return e.KeyCode == System.Windows.Forms.Keys.LWin || e.KeyCode == System.Windows.Forms.Keys.RWin || e.KeyCode == System.Windows.Forms.Keys.Apps;
        }

        /// <summary>True for keys that are not recorded: F23 and Print Screen.</summary>
        public static bool CheckSpecialKeyPress(System.Windows.Forms.Keys key)
        {
            return key == System.Windows.Forms.Keys.F23 || key == System.Windows.Forms.Keys.PrintScreen;
        }
    }
}
