/*
 * Stores fixed-size elements in one file as chains of pages, one chain per named group. A group
 * starts with a page whose custom section holds the group name and whose header records the
 * chain's last page; further pages are default pages linked through their next-page field. The
 * constructor scans the file once to rebuild the group table, CreatePage appends pages,
 * InsertElementTo adds an element to a group's last page and links a new page when it fills,
 * ReadPage walks a chain, and DisablePage hides a page. All methods share one stream, reader and
 * writer, so each seeks before reading or writing.
 */
using System;
using Raltanex.MyRepositoryData.CBO;
using System.Collections.Generic;
using System.IO;

namespace Raltanex.MyRepositoryData
{
	//0,1 custom section size - 0 je defaultna stranka, zaporna hodnota je premazana stranka
	//2-9 next page
	//10 pocet pouzitych chunkov
	//11-18 posledna stranka skupiny, za nou nasleduje custom section

	public class PagedFile<TElementStruct> where TElementStruct:struct, IPagedElement<TElementStruct>
	{
		/// <summary>
		/// Capacity of each page; ElementsSize is this times one element's size.
		/// </summary>
		const byte CN_ELEMENTS_IN_PAGE_COUNT = 100;
		
		/// <summary>
		/// Size field (2) plus next-page field (8) plus used-count byte (1); group start pages add
		/// the 8-byte last-page field after it.
		/// </summary>
		const byte CN_FIXED_HEADER_SIZE = 11; 
		const byte CN_PAGE_POSITION_SIZE = 8;   
		const byte CN_CUSTOM_SECTIONSIZE_SIZE = 2; 
		

		public int ElementsSize { get; private set;}
		public Dictionary<string, PagesGroupInfo> PageGroups { get { return pagesGroups; } }
		public string FileName { get; private set; }
		
		/// <summary>
		/// Keyed by group name and filled by the constructor's scan; CreatePage, InsertElementTo
		/// and DisablePage do not add or remove entries.
		/// </summary>
		Dictionary<string, PagesGroupInfo> pagesGroups = new Dictionary<string, PagesGroupInfo>(); 
		FileStream fs;
		BinaryReader internalReader;
		BinaryWriter internalWriter;

		/// <summary>
		/// Counts page hops in InsertElementTo and pages read in ReadPage; nothing in this class
		/// reads it back.
		/// </summary>
		public int testcount ; 

		public PagedFile(string fileName)
		{
			this.FileName = fileName;
			// With OpenOrCreate a new file is empty, so the scan below finds no groups.
			fs = new FileStream(fileName, FileMode.OpenOrCreate,FileAccess.ReadWrite,  FileShare.ReadWrite);

			internalReader = new BinaryReader(fs,System.Text.Encoding.Unicode);
			internalWriter = new BinaryWriter(fs, System.Text.Encoding.Unicode);

			// Example: a 12-byte element gives ElementsSize 1200, so a default page is 1211 bytes
			// and a group start page with a 20-byte name is 1239 bytes.
			ElementsSize = CN_ELEMENTS_IN_PAGE_COUNT * new TElementStruct().ElementSize(); 
			
			long fileSize = fs.Length;
			long pagePosition = fs.Position;

			long lastPageBeginning = 0;
			byte usedCount = 0;
			string pageGroupName = ""; 
			short size = 0;
			 
			// pagePosition tracks page starts arithmetically while the stream is seeked to the
			// same spot, so the two must stay in step for every page kind.
			while(pagePosition < fileSize)
			{
				size = internalReader.ReadInt16();
				if (size > 0) //valid user page
				{	
					// Skips the next-page field; the group's last page is read from the header
					// field instead.
					fs.Seek(CN_PAGE_POSITION_SIZE, SeekOrigin.Current);
					usedCount = internalReader.ReadByte();
					lastPageBeginning = internalReader.ReadInt64(); 
					// The custom section is decoded as UTF-16 into the group name; Dictionary.Add
					// throws on a duplicate name.
					pageGroupName = System.Text.Encoding.Unicode.GetString(internalReader.ReadBytes(size));
					
					PageGroups.Add(pageGroupName, 
						new PagesGroupInfo(){StartPagePosition = pagePosition, LastPagePosition = lastPageBeginning, UsedChunks = usedCount}); 

					pagePosition += CN_FIXED_HEADER_SIZE + CN_PAGE_POSITION_SIZE + size + ElementsSize;

					fs.Seek(ElementsSize,  SeekOrigin.Current);
				}
				if (size < 0) //invalid user page, skip
				{
					pagePosition += CN_FIXED_HEADER_SIZE + CN_PAGE_POSITION_SIZE + (-size) + ElementsSize;
					// The two size bytes are already read, hence they are subtracted from the full
					// page length.
					fs.Seek(CN_FIXED_HEADER_SIZE + CN_PAGE_POSITION_SIZE + (-size) + ElementsSize - CN_CUSTOM_SECTIONSIZE_SIZE, SeekOrigin.Current);
				}
				if (size == 0) //free page, default size
				{
					pagePosition += CN_FIXED_HEADER_SIZE + ElementsSize;
					fs.Seek(CN_FIXED_HEADER_SIZE - CN_CUSTOM_SECTIONSIZE_SIZE + ElementsSize, SeekOrigin.Current);
				}
			}
		}


		/// <summary>
		/// Errors while closing are swallowed, and FileName is cleared first either way.
		/// </summary>
		public void Close()
		{
			try
			{
				FileName = null;
				fs.Close();
				fs.Dispose();
			}
			catch{}
		}

		/// <summary>
		/// Appends at the end of the file and returns the page's start offset. Null gives an
		/// all-zero default page: size 0, no successor, no elements, no last-page field. A custom
		/// section gives a group start page.
		/// </summary>
		public long CreatePage(byte[] customSection)
		{
			long filePositionBeginning = fs.Seek(0, SeekOrigin.End);

			if (customSection == null) //ak je null -> ber default page
			{
				internalWriter.Write(new byte[CN_FIXED_HEADER_SIZE + ElementsSize]); // 11 je fixna hlavicka 
			}
			else
			{
				// The length goes into the signed 16-bit size field, so 32767 bytes is the limit.
				if (customSection.Length > short.MaxValue)
					throw new Exception(String.Format("Maximalna velkost custom section moze byt {0} bajtov", short.MaxValue));

				byte[] pageSection = new byte[CN_FIXED_HEADER_SIZE + CN_PAGE_POSITION_SIZE + customSection.Length + ElementsSize]; 

				//size prve dva byty
				pageSection[0] = (byte)(customSection.Length);
				// Little-endian, matching BinaryReader.ReadInt16 in the constructor.
				pageSection[1] = (byte)(customSection.Length >> 8);
				
				//next page -  nebude plna takze je 0

				//koniec - nova page 
				pageSection[11] = (byte)(filePositionBeginning); 
				// A new group is its own last page, so bytes 11-18 hold this page's offset,
				// little-endian to match ReadInt64.
				pageSection[12] = (byte)(filePositionBeginning >> 8);
				pageSection[13] = (byte)(filePositionBeginning >> 16);
				pageSection[14] = (byte)(filePositionBeginning >> 24);
				pageSection[15] = (byte)(filePositionBeginning >> 32);  
				pageSection[16] = (byte)(filePositionBeginning >> 40);
				pageSection[17] = (byte)(filePositionBeginning >> 48);
				pageSection[18] = (byte)(filePositionBeginning >> 56);
				//zbytok byte[] o velkosti chunku je 0	
				customSection.CopyTo(pageSection, CN_FIXED_HEADER_SIZE + CN_PAGE_POSITION_SIZE);
					
				// Bytes 2-10 stay zero, so the new page has no successor and no elements.
				internalWriter.Write(pageSection);
			}

			return filePositionBeginning;
		}

		public PagesGroupInfo InsertElementTo(TElementStruct elementToInsert, PagesGroupInfo pageGroup)
		{
			// Starts at the cached last page and follows next-page links, so a stale
			// LastPagePosition still reaches the real end of the chain.
			fs.Seek(pageGroup.LastPagePosition, SeekOrigin.Begin);

			short pageLength = internalReader.ReadInt16();
			long posOfNextPage = internalReader.ReadInt64();

			while(posOfNextPage != 0)
			{
				testcount++;
				pageGroup.LastPagePosition = posOfNextPage;
				fs.Seek(pageGroup.LastPagePosition, SeekOrigin.Begin);
				pageLength = internalReader.ReadInt16();
				posOfNextPage = internalReader.ReadInt64();
			}

			// The stream now sits on the used-count byte at offset 10, which is rewritten in
			// place.
			byte usedChunks = internalReader.ReadByte();

			fs.Seek(-1, SeekOrigin.Current);
			internalWriter.Write((byte)(usedChunks + 1));

			pageGroup.UsedChunks = (byte)(usedChunks + 1);

			// Only pages with a custom section carry the last-page field and the name before the
			// element area.
			byte lastPageFieldSize = 0;
			if (pageLength != 0)
				lastPageFieldSize = CN_PAGE_POSITION_SIZE;

			// Example: a default page with 3 used 12-byte elements: from offset 11 skip 0 + 0 +
			// 36, writing at offset 47.
			fs.Seek(lastPageFieldSize + pageLength +
				(usedChunks * elementToInsert.ElementSize()), SeekOrigin.Current);
			elementToInsert.WriteTo(internalWriter);


			// A page that just filled gets a successor at once, so the next insert finds a free
			// slot on the new page.
			if (usedChunks + 1  == CN_ELEMENTS_IN_PAGE_COUNT)
			{
				long fullPagePosition = pageGroup.LastPagePosition;

				pageGroup.LastPagePosition = CreatePage(null);
				 
				// Points the group start page's last-page field and the full page's next-page
				// field at the new page.
				fs.Seek(pageGroup.StartPagePosition + CN_FIXED_HEADER_SIZE, SeekOrigin.Begin);
				internalWriter.Write(pageGroup.LastPagePosition);

				fs.Seek(fullPagePosition + CN_CUSTOM_SECTIONSIZE_SIZE, SeekOrigin.Begin);
				internalWriter.Write(pageGroup.LastPagePosition);	
			}

			return pageGroup;
		}

		/// <summary>
		/// Reads every element of the chain from the given page on, returning what was read so far
		/// if a page has a negative size.
		/// </summary>
		public List<TElementStruct> ReadPage(long pageStartPosition)
		{
			List<TElementStruct> resultItems = new List<TElementStruct>();
			TElementStruct itemToRead;

			do{
				fs.Seek(pageStartPosition, SeekOrigin.Begin); 

				short pageLength = internalReader.ReadInt16(); 
				pageStartPosition = internalReader.ReadInt64(); 
				byte usedChunks = internalReader.ReadByte();

				if (pageLength < 0) //iha o nevalidnu stranku 
					return resultItems;

				if (pageLength != 0 )
					fs.Seek(CN_FIXED_HEADER_SIZE + pageLength - 3, SeekOrigin.Current);

				for (int i = 0; i < usedChunks; i++)
				{
					itemToRead = new TElementStruct();
					itemToRead.FromReader(internalReader);	
					resultItems.Add(itemToRead);
				}
				testcount++;
			}
			while(pageStartPosition != 0);
			
			return resultItems;
		}


		/// <summary>
		/// Marks a page deleted by negating its size, so the constructor skips it on the next open
		/// and ReadPage returns nothing from it; PageGroups is not changed. A default page, size 0,
		/// stays 0.
		/// </summary>
		public void DisablePage(long pageStartPosition)
		{
			fs.Seek(pageStartPosition, SeekOrigin.Begin);

			short pageLength = internalReader.ReadInt16();

			if (pageLength < 0) //premazana strana
				return;
			
			fs.Seek((-CN_CUSTOM_SECTIONSIZE_SIZE), SeekOrigin.Current);
			internalWriter.Write((short)(-pageLength));
		}
	}
}
