/*
 * Draws a WinForms button entirely from image files, choosing one picture per visual state and
 * stretching it over the whole control. The mouse and Enabled handlers record a state in
 * _shadowFlag. IsNotify and IsSelected keep an overriding state in _currentFlag, and CurrentsFlag
 * picks between the two. OnPaint passes the chosen state to PaintButton, which reads the path from
 * the per-button ImageGroup and gets the image through the static ResCache that all instances
 * share. SetAnimateImage followed by StartAnimate switches painting to an animated image driven by
 * ImageAnimator until StopAnimate or Dispose ends it.
 */
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace NVROutput4
{
    [DesignerGenerated]
    public class NaTexturedButton : Button
    {

        // Fields
        private Image currentAnimateImage;
        /// <summary>
        /// When true, OnPaint draws the animation frame instead of a state image and
        /// SetAnimateImage ignores new images. StartAnimate sets it and StopAnimate clears it.
        /// </summary>
        private bool currentlyAnimating;
        /// <summary>
        /// Holds Notify or Selected while one of those overrides is on. At other times it holds a
        /// copy of _shadowFlag, which CurrentsFlag does not read.
        /// </summary>
        private Flags _currentFlag;
        /// <summary>
        /// The state set by mouse and Enabled events: Normal, Hover, Down or Disable. It is painted
        /// whenever neither Notify nor Selected is active, and it keeps being updated underneath an
        /// override so the right state shows once the override is cleared.
        /// </summary>
        private Flags _shadowFlag;
        private IContainer components;
        private bool _isNotify;
        private bool _isSelected;
        
        /// <summary>
        /// One group per button, created in the constructor, so paths set on one button never
        /// affect another.
        /// </summary>
        private ImageGroup _DefaultImageGroup;

        /// <summary>
        /// Static, so every button reads the same cache. PaintButton draws nothing while it is
        /// null, and the first constructed button fills it in.
        /// </summary>
        public static ClsCache ResCache { 
            get => _ResCache; 
            set => _ResCache = value; 
        }

        /// <summary>
        /// The base class paints first and the chosen image is then stretched over it to Width by
        /// Height. When an image lookup returns nothing, the base button stays visible.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Animation takes priority: while it runs, the state images are not drawn at all, even
            // when the state changes.
            if (! currentlyAnimating)
            {
                Graphics graphics = e.Graphics;
                // CurrentsFlag is read at paint time, so every state change only needs a repaint
                // to show up.
                this.PaintButton(this.CurrentsFlag, ref graphics);
            }
            else
            {
                e.Graphics.DrawImage(this.currentAnimateImage, 0, 0, this.Width, this.Height);
            }
        }

        /// <summary>
        /// The state handlers are attached before any state exists, and every flag starts at
        /// Normal. Only the first instance creates ResCache; later instances reuse that same cache.
        /// </summary>
        public NaTexturedButton()
        {
            this.EnabledChanged += new EventHandler(this.Base_EnabledChanged);
            this.MouseDown += new MouseEventHandler(this.Base_MouseDown);
            this.MouseEnter += new EventHandler(this.Base_MouseEnter);
            this.MouseLeave += new EventHandler(this.Base_MouseLeave);
            this.MouseUp += new MouseEventHandler(this.Base_MouseUp);
            this.currentAnimateImage = null;
            currentlyAnimating = false;
            _currentFlag = Flags.Normal;
            _shadowFlag = Flags.Normal;
            _isNotify = false;
            _isSelected = false;
            DefaultImageGroup = new ImageGroup();
            this.InitializeComponent();
            if (ResCache == null)
            {
                ResCache = new ClsCache();
            }
        }

        public enum Flags
        {
            Normal,
            Hover,
            Down,
            Disable,
            Notify,
            Selected
        }

        /// <summary>
        /// Each getter except NormalImagePath falls back to NormalImagePath while its own path is
        /// null. For example, if only Normal is set to "n.png", HoverImagePath, DownImagePath and
        /// the rest all return "n.png". Setting a path back to null restores that fallback.
        /// </summary>
        public class ImageGroup
        {
            // Fields

            private string _HoverImagePath;
            private string _DownImagePath;
            private string _DisableImagePath;
            private string _NotifyImagePath;
            private string _SelectedImagePath;
            

            private string _NormalImagePath;

            public ImageGroup()
            {
                _HoverImagePath = null;
                _DownImagePath = null;
                _DisableImagePath = null;
                _NotifyImagePath = null;
                _SelectedImagePath = null;
                NormalImagePath = null;
            }

            public string NormalImagePath 
            { 
                get => _NormalImagePath;
                set => _NormalImagePath = value; 
            }
            public string HoverImagePath
            {
                get
                {
                    if (_HoverImagePath == null) return NormalImagePath; else return _HoverImagePath;
                }
                set
                {
                    _HoverImagePath = value;
                }
            }
            public string DownImagePath
            {
                get
                {
                    if (_DownImagePath == null) return NormalImagePath; else return _DownImagePath;
                }
                set
                {
                    _DownImagePath = value;
                }
            }
            public string DisableImagePath
            {
                get
                {
                    if (_DisableImagePath == null) return NormalImagePath;
                    else return _DisableImagePath;
                }
                set
                {
                    _DisableImagePath = value;
                }
            }
            public string NotifyImagePath
            {
                get
                {
                    if (_NotifyImagePath == null) return NormalImagePath; else return _NotifyImagePath;
                }
                set
                {
                    _NotifyImagePath = value;
                }
            }

            public string SelectedImagePath
            {
                get
                {
                    if (_SelectedImagePath == null) return NormalImagePath; else return _SelectedImagePath;
                }
                set
                {
                    _SelectedImagePath = value;
                }
            }
}

        public ImageGroup DefaultImageGroup { 
            get => _DefaultImageGroup; 
            set => _DefaultImageGroup = value; 
        }

        // Properties
        public Flags CurrentsFlag
        {
            // Notify or Selected in _currentFlag wins over the mouse state. For example, with
            // IsSelected true and the mouse over the button (_shadowFlag Hover), the result is
            // Selected. After IsSelected is set to false, the result is Hover.
            get
            {
                if (_currentFlag == Flags.Notify | _currentFlag == Flags.Selected)
                {
                    return _currentFlag;
                }
                return _shadowFlag;
            }
        }

        public bool isAnimating
        {
            get
            {
                return this.currentlyAnimating;
            }
        }
        
        /// <summary>
        /// Notify and Selected exclude each other: turning Notify on clears _isSelected without
        /// going through the IsSelected setter, so no second refresh happens.
        /// </summary>
        public bool IsNotify
       {
            get
            {
                return this._isNotify;
            }
            set
            {
                // Assigning the same value is a no-op, so repeated assignments cause no repaint.
                if (this._isNotify != value)
                {
                    this._isNotify = value;
                    if (this._isNotify)
                    {
                        this._isSelected = false;
                        _currentFlag = Flags.Notify;
                    }
                    else
                    {
                        // When Notify is turned off, a Selected state still on takes over again,
                        // otherwise the mouse state shows. Refresh repaints synchronously.
                        if (this._isSelected)
                            _currentFlag = Flags.Selected;
                        else
                            _currentFlag = _shadowFlag;
                    }
                    this.Refresh();
                }
            }
        }



       /// <summary>
       /// The mirror of IsNotify: turning Selected on clears Notify, and turning it off falls back
       /// to Notify if that is on, else to the mouse state.
       /// </summary>
       public bool IsSelected
       {
           get
           {
               return this._isSelected;
           }
           set
           {
               if (this._isSelected != value)
               {
                   this._isSelected = value;
                   if (this._isSelected)
                   {
                       this._isNotify = false;
                       _currentFlag = Flags.Selected;
                   }
                   else
                   {
                       if (this._isNotify)
                           _currentFlag = Flags.Notify;
                       else
                           _currentFlag = _shadowFlag;
                   }
                   this.Refresh();
               }
           }
       }


        /// <summary>
        /// The image can only be swapped while no animation runs, so StopAnimate always stops the
        /// same image that StartAnimate registered.
        /// </summary>
        public void SetAnimateImage(Image animatedImage)
        {
            if (this.currentlyAnimating == false)
            {
                this.currentAnimateImage = animatedImage;
            }
        }

        /// <summary>
        /// Does nothing without an image from SetAnimateImage or when already animating, so the
        /// frame handler is never registered twice for the same image.
        /// </summary>
        public void StartAnimate()
        {
            if (this.currentAnimateImage != null)
            {
                if (this.currentlyAnimating == false)
                {
                    // ImageAnimator calls OnFrameChanged each time the image's next frame is due.
                    ImageAnimator.Animate(this.currentAnimateImage, new EventHandler(this.OnFrameChanged));
                    this.currentlyAnimating = true;
                }
            }
        }

        /// <summary>
        /// A new delegate for the same method on the same instance compares equal, so this removes
        /// the handler that StartAnimate registered. Invalidate brings back the state image.
        /// </summary>
        public void StopAnimate()
        {
            if (this.currentAnimateImage != null)
            {
                ImageAnimator.StopAnimate(this.currentAnimateImage, new EventHandler(this.OnFrameChanged));
                this.currentlyAnimating = false;
                this.Invalidate();
            }
        }

        /// <summary>
        /// UpdateFrames moves the animated images to their current frame, so that the DrawImage in
        /// OnPaint shows the new frame once Invalidate triggers a repaint.
        /// </summary>
        private void OnFrameChanged(object o, EventArgs e)
        {
            ImageAnimator.UpdateFrames();
            this.Invalidate();
        }

        /// <summary>
        /// Sets only the path for the given state. The change shows on the next repaint because no
        /// refresh is made here.
        /// </summary>
        public virtual void SetImage(Flags flag, string imagePath)
        {
            switch (flag)
            {
                case Flags.Normal:
                    DefaultImageGroup.NormalImagePath = imagePath;
                    break;

                case Flags.Hover:
                    DefaultImageGroup.HoverImagePath= imagePath;
                    break;

                case Flags.Down:
                    DefaultImageGroup.DownImagePath = imagePath;
                    break;

                case Flags.Disable:
                    DefaultImageGroup.DisableImagePath = imagePath;
                    break;

                case Flags.Notify:
                    DefaultImageGroup.NotifyImagePath = imagePath;
                    break;

                case Flags.Selected:
                    DefaultImageGroup.SelectedImagePath = imagePath;
                    break;
            }
        }

        /// <summary>
        /// The normal path is always overwritten, even with null. The other paths change only when
        /// a non-null value is given. So SetImage("a.png") keeps any hover path set earlier, and
        /// states never set still fall back to "a.png".
        /// </summary>
        public virtual void SetImage(string normalPath, string hoverPath = null, string downPath = null, string disablePath = null, string notifyPath = null, string selectedPath = null)
        {
            DefaultImageGroup.NormalImagePath = normalPath;
            if (hoverPath != null)
            {
                DefaultImageGroup.HoverImagePath= hoverPath;
            }
            if (downPath != null)
            {
                DefaultImageGroup.DownImagePath = downPath;
            }
            if (disablePath != null)
            {
                DefaultImageGroup.DisableImagePath = disablePath;
            }
            if (notifyPath != null)
            {
                DefaultImageGroup.NotifyImagePath = notifyPath;
            }
            if (selectedPath != null)
            {
                DefaultImageGroup.SelectedImagePath = selectedPath;
            }
        }

        /// <summary>
        /// Looks up the path for the given state, asks ResCache for the image and stretches it over
        /// the client area. A state with no usable path or image draws nothing.
        /// </summary>
        protected virtual void PaintButton(Flags flag, ref Graphics g)
        {
            // Without a cache no image can be resolved, so painting stops after the base button.
            if (ResCache == null)
            {
                return ;
            }
            switch (flag)
            {
                case Flags.Normal:
                    // Because of the ImageGroup fallback, this and the other null checks only
                    // trigger when the normal path is null as well.
                    if (DefaultImageGroup.NormalImagePath == null)
                    {
                        break;
                    }
                    // A null result from the cache is skipped, so an image that cannot be loaded
                    // leaves the base button showing instead of throwing.
                    if (ResCache.AcquireImage(DefaultImageGroup.NormalImagePath) != null)
                    {
                        g.DrawImage(ResCache.AcquireImage(DefaultImageGroup.NormalImagePath), 0, 0, this.Width, this.Height);
                    }
                    break;

                case Flags.Hover:
                    if (DefaultImageGroup.HoverImagePath == null)
                    {
                        break;
                    }
                    if (ResCache.AcquireImage(DefaultImageGroup.HoverImagePath) != null)
                    {
                        g.DrawImage(ResCache.AcquireImage(DefaultImageGroup.HoverImagePath), 0, 0, this.Width, this.Height);
                    }
                    break;

                case Flags.Down:
                    if (DefaultImageGroup.DownImagePath == null)
                    {
                        break;
                    }
                   if (ResCache.AcquireImage(DefaultImageGroup.DownImagePath) != null)
                    {
                        g.DrawImage(ResCache.AcquireImage(DefaultImageGroup.DownImagePath), 0, 0, this.Width, this.Height);
                    }
                    break;

                case Flags.Disable:
                    if (DefaultImageGroup.DisableImagePath == null)
                    {
                        break;
                    }
                    if (ResCache.AcquireImage(DefaultImageGroup.DisableImagePath) != null)
                    {
                        g.DrawImage(ResCache.AcquireImage(DefaultImageGroup.DisableImagePath), 0, 0, this.Width, this.Height);
                    }
                    break;

                case Flags.Notify:
                    if (DefaultImageGroup.NotifyImagePath == null)
                    {
                        break;
                    }
                    if (ResCache.AcquireImage(DefaultImageGroup.NotifyImagePath) != null)
                    {
                        g.DrawImage(ResCache.AcquireImage(DefaultImageGroup.NotifyImagePath), 0, 0, this.Width, this.Height);
                    }
                    break;

                case Flags.Selected:
                    if (DefaultImageGroup.SelectedImagePath == null)
                    {
                        break;
                    }
                    if (ResCache.AcquireImage(DefaultImageGroup.SelectedImagePath) != null)
                    {
                        g.DrawImage(ResCache.AcquireImage(DefaultImageGroup.SelectedImagePath), 0, 0, this.Width, this.Height);
                    }
                    break;
            }
        }

        /// <summary>
        /// Enabling always returns to Normal, even if the mouse is over the button. Refresh
        /// repaints at once because no mouse event will follow.
        /// </summary>
        private void Base_EnabledChanged(object sender, EventArgs e)
        {
            if (this.Enabled)
            {
                _shadowFlag = Flags.Normal;
            }
            else
            {
                _shadowFlag = Flags.Disable;
            }
            this.Refresh();
        }

        /// <summary>
        /// Only records the state; no repaint is requested here.
        /// </summary>
        private void Base_MouseDown(object sender, MouseEventArgs e)
        {
            _shadowFlag = Flags.Down;
        }

        private void Base_MouseEnter(object sender, EventArgs e)
        {
            _shadowFlag = Flags.Hover;
        }

        /// <summary>
        /// Only Hover drops back to Normal, so leaving while the button is held keeps Down until
        /// MouseUp.
        /// </summary>
        private void Base_MouseLeave(object sender, EventArgs e)
        {
            if (_shadowFlag == Flags.Hover)
            {
                if ( _shadowFlag != Flags.Disable && _shadowFlag != Flags.Selected && _shadowFlag != Flags.Notify)
                {
                    _shadowFlag = Flags.Normal;
                }
            }
        }

        /// <summary>
        /// A release always returns to Normal unless the button is disabled, and then repaints so
        /// the pressed image goes away.
        /// </summary>
        private void Base_MouseUp(object sender, MouseEventArgs e)
        {
            if (_shadowFlag != Flags.Disable && _shadowFlag != Flags.Selected && _shadowFlag != Flags.Notify)
            {
                _shadowFlag = Flags.Normal;
            }
            this.Refresh();
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new Container();
        }

        /// <summary>
        /// The components container is disposed first, and only on explicit disposal. The base
        /// class is disposed in the finally block even if either step throws.
        /// </summary>
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && this.components != null)
                    this.components.Dispose();
                // Stopping the animation removes the ImageAnimator callback, which would otherwise
                // keep invalidating the control after disposal.
                if (disposing && this.currentlyAnimating)
                    this.StopAnimate();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        
        private static ClsCache _ResCache;
    }
}
