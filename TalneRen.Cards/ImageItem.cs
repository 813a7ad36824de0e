using System;
using System.Linq;

namespace TalneRen.Cards
{
	public class ImageItem : Item
	{
		public ImageItem(Component component)
			: base(component)
		{
			this._fileName = null;
		}

		private string _fileName;
		public string FileName
		{
			get
			{
				return this._fileName;
			}
			set
			{
				if (this._fileName != value)
				{
					this._fileName = value;
					this.MarkDeckDirty();
					// Yeah - in this implementation I don't track whether the actual data changed.
					// I could. It would prevent potential unnecessary "dirties", but would only
					// be useful in the odd circumstance that the same value is passed.
					this.FireItemValueChanged();
				}
			}
		}

		public void SetFileNameAndData(string filename, byte[] data)
		{
			// Sets both fields directly so the change event is raised once and never sees a
			// half-updated pair.
			this._fileName = filename;
			this._fileData = data;
			this.MarkDeckDirty();
			this.FireItemValueChanged();
		}

		private byte[] _fileData;
		public byte[] FileData
		{
			get
			{
				return this._fileData;
			}
			set
			{
				this._fileData = value;
				this.MarkDeckDirty();
				this.FireItemValueChanged();
			}
		}


		public override string ItemValue
		{
			get
			{
				// Filename/Base64 encoded file contents
				if (string.IsNullOrEmpty(this.FileName) || this.FileData == null)
				{
					return string.Empty;
				}
				else
				{
					return this.FileName + "/" + Convert.ToBase64String(this.FileData);
				}
			}
			set
			{
				// Splits only at the first '/', because Base64 text can contain '/' too. This
				// means a file name containing '/' does not survive a round trip.
				var slashSplit = value.Split(new char[] { '/' }, 2);

				if (slashSplit.Count() < 2)
				{
					this.FileName = null;
					this.FileData = null;
					return;
				}

				// Each setter below raises its own change event, so handlers can see the new name
				// with the old data.
				this.FileName = slashSplit[0];
				this.FileData = Convert.FromBase64String(slashSplit[1]);
			}
		}

		public override string DisplayValue
		{
			get
			{
				return "";
			}
		}

		public override bool PassesFilterTerm(FilterTerm.FilterOperation operation, string key)
		{
			// This is a pain to implement, especially the "Exists" part.
			return false;
		}
	}
}
