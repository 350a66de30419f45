// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): sets up
// Xamarin.Forms for the device stand-in, shows the app's page and creates the renderers that the
// app registers with [assembly: ExportRenderer].
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, Deserializer>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                // Gives an empty dictionary in this stub, while Xamarin.Forms on Android fills it
                // with the Device.Styles entries.
                return new ResourceDictionary();
            }
        }

        /// <summary>Keeps Application.Properties in the app's isolated storage.</summary>
        sealed class Deserializer : IDeserializer
        {
            const string StoreName = "PropertyStore.forms";

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                return Task.Run(() =>
                {
                    using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        if (!store.FileExists(StoreName))
                            return (IDictionary<string, object>)new Dictionary<string, object>();
                        using (var stream = store.OpenFile(StoreName, FileMode.Open))
                            return (IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream);
                    }
                });
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                var copy = new Dictionary<string, object>(properties);
                return Task.Run(() =>
                {
                    using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                    using (var stream = store.OpenFile(StoreName, FileMode.Create))
                        new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, copy);
                });
            }
        }

        sealed class PlatformServices : IPlatformServices
        {
            static global::Android.OS.Looper Main => global::Android.OS.Looper.MainLooper;

            public bool IsInvokeRequired => Thread.CurrentThread != Main.Thread;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Fixed at Unspecified in this stub; on Android it follows the system's night mode and
            /// gives Light or Dark.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

            public void BeginInvokeOnMainThread(Action action)
            {
                Main.Post(_ => action(), null);
            }

            public Ticker CreateTicker()
            {
                // Throws in this stub, so starting a Xamarin.Forms animation throws; on Android a
                // ticker driven by the display's frames is returned.
                throw new NotSupportedException("The device stand-in runs no animations.");
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                return GetMD5Hash(input);
            }

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }

            public Color GetNamedColor(string name)
            {
                return Color.Default;
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                // Every NamedSize gives 14 in this stub; on Android each size, such as Micro,
                // Small or Large, maps to its own value.
                return 14;
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // Takes WidthRequest and HeightRequest as the size (-1 where unset) instead of
                // measuring the native view as Android does.
                return new SizeRequest(new Size(view.WidthRequest, view.HeightRequest));
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                return Task.Run(() => System.Net.WebRequest.Create(uri).GetResponse().GetResponseStream(), cancellationToken);
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                // Throws in this stub; Xamarin.Forms on Android returns the app's isolated
                // storage.
                throw new NotSupportedException("Application properties go through IDeserializer.");
            }

            public void OpenUriAction(Uri uri)
            {
                // Throws in this stub; on Android the URI is handed to another app through an
                // intent.
                throw new NotSupportedException("The device stand-in opens no other apps.");
            }

            public void QuitApplication()
            {
                global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                new Timer(timer => BeginInvokeOnMainThread(() =>
                {
                    if (!callback())
                        ((Timer)timer).Dispose();
                })).Change(interval, interval);
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        /// <summary>The native view that the element is shown as.</summary>
        global::Android.Views.View View { get; }

        void SetElement(VisualElement element);
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.View, IVisualElementRenderer
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        public TView Element { get; private set; }

        public TNativeView Control { get; private set; }

        /// <summary>
        /// Gives Control, which stays null until SetNativeControl runs; in Xamarin.Forms on Android
        /// the renderer gives itself, with the control as its child.
        /// </summary>
        global::Android.Views.View IVisualElementRenderer.View => Control;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }
    }

    public abstract class ViewRenderer : ViewRenderer<View, global::Android.Views.View>
    {
        protected ViewRenderer(global::Android.Content.Context context) : base(context)
        {
        }
    }

    public static class Platform
    {
        public static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            return (IVisualElementRenderer)element.GetValue(RendererProperty);
        }

        /// <summary>
        /// Creates the registered renderer of the element and of each element inside it that has
        /// none yet, as the Android platform does when a page is shown.
        /// </summary>
        internal static void CreateRenderers(Element element, global::Android.Content.Context context)
        {
            if (element is VisualElement visual && GetRenderer(visual) == null)
            {
                var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(visual, context);
                if (renderer != null)
                {
                    visual.SetValue(RendererProperty, renderer);
                    renderer.SetElement(visual);
                }
            }
            foreach (var child in element.LogicalChildren)
                CreateRenderers(child, context);
        }
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            Platform.CreateRenderers(application.MainPage, this);
            application.MainPage.DescendantAdded += (sender, e) => Platform.CreateRenderers(e.Element, this);
            application.SendStart();
        }
    }
}
