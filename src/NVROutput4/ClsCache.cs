/*
 * Keeps images, XML documents and caller-built objects in memory, keyed by file path, so each is
 * loaded only once. PreLoad either loads an item at once or puts its path in a queue with a type
 * tag, and the Application.Idle handler empties that queue when the WinForms message loop has
 * nothing else to do. The Acquire methods return the cached item, or load it on demand and then
 * take the path out of the queue so the idle pass does not add it again. Items of the Obj kind are
 * built by the callback given to SetObjLoadCallback.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;

namespace NVROutput4
{
	public class ClsCache
	{
		/// <summary>
		/// Receives the path and the caller's object type string and returns the object to cache;
		/// the result is stored as returned, even when it is null.
		/// </summary>
		public delegate object ObjLoadCallback(string path, string objtype);
		public enum LoadTypes
		{
			Image,
			Xml,
			Obj
		}
		public enum LoadModes
		{
			Immediate,
			Idle
		}
		private ClsCache.ObjLoadCallback loadCallback;
		/// <summary>
		/// Idle queue mapping path to type tag: the tag is "Image" or "Xml", and for Obj entries it
		/// is the caller's objtype string.
		/// </summary>
		private Dictionary<string, string> Resdic_IdlePath;
		private Dictionary<string, Image> Resdic_Image;
		private Dictionary<string, XmlDocument> Resdic_Xml;
		private Dictionary<string, object> Resdic_Obj;
		private void Application_Idle(object sender, EventArgs e)
		{
			if (this.Resdic_IdlePath.Count > 0)
			{
				Dictionary<string, string>.Enumerator enumerator = this.Resdic_IdlePath.GetEnumerator();
				try
				{
					// The result dictionaries may grow inside this loop, but the queue itself must
					// not change while it is enumerated, so it is cleared only after the loop
					// ends.
					while (enumerator.MoveNext())
					{
						KeyValuePair<string, string> current = enumerator.Current;
						if (Operators.CompareString(current.Value, "Image", false) == 0)
						{
							this.Resdic_Image.Add(current.Key, Image.FromFile(current.Key));
						}
						else if (Operators.CompareString(current.Value, "Xml", false) == 0)
						{
							XmlDocument xmlDocument = new XmlDocument();
							xmlDocument.Load(current.Key);
							this.Resdic_Xml.Add(current.Key, xmlDocument);
						}
						else if (this.loadCallback != null)
						{
							this.Resdic_Obj.Add(current.Key, RuntimeHelpers.GetObjectValue(this.loadCallback(current.Key, current.Value)));
						}
					}
				}
				finally
				{
					enumerator.Dispose();
				}
				this.Resdic_IdlePath.Clear();
			}
		}
		public bool PreLoad(string path, ClsCache.LoadTypes type, ClsCache.LoadModes mode, string objtype = "")
		{
			// A path already waiting in the idle queue is ignored for every type, so the same path
			// is never queued twice. The method returns true in all cases.
			if (!this.Resdic_IdlePath.ContainsKey(path))
			{
				if (type == ClsCache.LoadTypes.Image)
				{
					if (!this.Resdic_Image.ContainsKey(path))
					{
						if (mode == ClsCache.LoadModes.Immediate)
						{
							this.Resdic_Image.Add(path, Image.FromFile(path));
						}
						else
						{
							this.Resdic_IdlePath.Add(path, "Image");
						}
					}
				}
				else if (type == ClsCache.LoadTypes.Xml)
				{
					if (!this.Resdic_Xml.ContainsKey(path))
					{
						if (mode == ClsCache.LoadModes.Immediate)
						{
							XmlDocument xmlDocument = new XmlDocument();
							xmlDocument.Load(path);
							this.Resdic_Xml.Add(path, xmlDocument);
						}
						else
						{
							this.Resdic_IdlePath.Add(path, "Xml");
						}
					}
				}
				else if (type == ClsCache.LoadTypes.Obj && !this.Resdic_Obj.ContainsKey(path))
				{
					if (mode == ClsCache.LoadModes.Immediate)
					{
						if (this.loadCallback != null)
						{
							this.Resdic_Obj.Add(path, RuntimeHelpers.GetObjectValue(this.loadCallback(path, objtype)));
						}
					}
					else
					{
						this.Resdic_IdlePath.Add(path, objtype);
					}
				}
			}
			return true;
		}
		public void SetObjLoadCallback(ClsCache.ObjLoadCallback cb)
		{
			this.loadCallback = cb;
		}
		public Image AcquireImage(string path)
		{
			// Returns null only when the path is neither cached nor an existing file; once loaded,
			// the image stays cached until RemoveItem.
			if (!this.Resdic_Image.ContainsKey(path))
			{
				if (File.Exists(path))
				{
					this.Resdic_Image.Add(path, Image.FromFile(path));
					// Taking the path out of the queue stops the idle pass from adding the same
					// key a second time, which Dictionary.Add would reject.
					this.Resdic_IdlePath.Remove(path);
				}
				else
				{
					return null;
				}
			}
			return this.Resdic_Image[path];
		}
		public XmlDocument AcquireXml(string path)
		{
			if (!this.Resdic_Xml.ContainsKey(path))
			{
				if (File.Exists(path))
				{
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.Load(path);
					this.Resdic_Xml.Add(path, xmlDocument);
					this.Resdic_IdlePath.Remove(path);
				}
				else
				{
					return null;
				}
			}
			return this.Resdic_Xml[path];
		}
		public object AcquireObj(string path, string objtype)
		{
			// No file check is made here, unlike the image and XML cases; whether the path exists
			// is left to the callback.
			if (!this.Resdic_Obj.ContainsKey(path))
			{
				if (this.loadCallback != null)
				{
					this.Resdic_Obj.Add(path, RuntimeHelpers.GetObjectValue(this.loadCallback(path, objtype)));
					this.Resdic_IdlePath.Remove(path);
				}
				else
				{
					return null;
				}
			}
			return this.Resdic_Obj[path];
		}
		/// <summary>
		/// Clears the path from the queue and from all three caches, so the next Acquire call loads
		/// it again from its source.
		/// </summary>
		public void RemoveItem(string path)
		{
			if (this.Resdic_IdlePath.ContainsKey(path))
			{
				this.Resdic_IdlePath.Remove(path);
			}
			if (this.Resdic_Image.ContainsKey(path))
			{
				this.Resdic_Image.Remove(path);
			}
			if (this.Resdic_Xml.ContainsKey(path))
			{
				this.Resdic_Xml.Remove(path);
			}
			if (this.Resdic_Obj.ContainsKey(path))
			{
				this.Resdic_Obj.Remove(path);
			}
		}
		public ClsCache()
		{
			this.loadCallback = null;
			this.Resdic_IdlePath = new Dictionary<string, string>();
			this.Resdic_Image = new Dictionary<string, Image>();
			this.Resdic_Xml = new Dictionary<string, XmlDocument>();
			this.Resdic_Obj = new Dictionary<string, object>();
			// No code in the class detaches this handler, so queued loads run on every idle pass
			// of the UI thread; Idle-mode PreLoad relies on a running message loop.
			Application.Idle += new EventHandler(this.Application_Idle);
		}
	}
}
