using System.Collections.Generic;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables;
using UnityEngine;

namespace peldador.NewToyWars.Databases
{
	/// <summary>
	/// The chapter assets, at Chapters/&lt;id&gt; from id 0 on, loaded and initialized on first use.
	/// </summary>
	public static class ChaptersDatabase
	{
		private static Chapter[] _sChapters;

		private static Chapter[] Chapters
		{
			get
			{
				if (_sChapters == null)
				{
					List<Chapter> chapters = new List<Chapter>();
					Chapter chapter;

					while ((chapter = Resources.Load<Chapter>(string.Format("{0}/{1}", Folders.Chapters, chapters.Count))) != null)
					{
						// Chapter.Initialize parses the asset name as the chapter id.
						chapter.name = chapters.Count.ToString();
						chapter.Initialize();
						chapters.Add(chapter);
					}

					_sChapters = chapters.ToArray();
				}

				return _sChapters;
			}
		}

		/// <summary>
		/// Only the ChapterId of the identification is read, so a group or level identification finds
		/// its chapter.
		/// </summary>
		public static Chapter GetChapter(ChapterIdentification chapterIdentification)
		{
			return Chapters[chapterIdentification.ChapterId];
		}

		/// <summary>
		/// Every chapter, ordered by id.
		/// </summary>
		public static Chapter[] GetAllChapters()
		{
			return Chapters;
		}
	}
}
