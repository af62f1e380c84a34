/*
 * Moves a focus index around a grid of count items laid out row by row, cols per row, or through a
 * per-index lookup table when built from a Hashtable. getNext splits the index into a row and a
 * column and steps in the requested direction. It skips indices marked in bans, then either wraps
 * to the far side or clamps at the border, depending on edge. getColMax and getRowMax give the
 * last column of a row and the number of rows, so a shorter final row is honored.
 */
using UnityEngine;
using System.Collections;
using System;  

public class KeyMap
{
	public int count;
	private int cols=1;
	private int rows;
	public bool edge=false;
	public bool customed= false;
	private Hashtable customedMap;
	public enum Direct{
		LEFT,
		RIGHT,
		UP,
		DOWN,
	}
	/// <summary>
	/// One slot per index, with 1 meaning banned. It is null when built from a Hashtable, which
	/// makes ban and deBan do nothing and makes isBaned return false.
	/// </summary>
	private int[] bans;
	
	public KeyMap(int count = 0,int cols = 1,int rows =0){
		this.count = count;
		this.cols = cols;
		this.rows = rows;
		bans = new int[this.count];
	}

	public KeyMap(Hashtable customedMap){
		customed = true;
		this.customedMap = customedMap;
	}

	//禁用索引指定焦点
	public void ban(int index){
		if(bans != null)
			bans[index] = 1;
	}
	//启用索引指定焦点
	public void deBan(int index){
		if(bans != null)
		bans[index] = 0;
	}
	public bool isBaned(int index){
		if(bans != null)
			return bans[index] == 1;
		return false;
	}
	public void resetBan(){
		bans = new int[count];
	}

	/// <summary>
	/// When edge is false, indices outside the array count as banned, so the stepping loops keep
	/// moving past them. When edge is true they count as free, so the loops stop and the clamps
	/// after them apply.
	/// </summary>
	private bool isBan(int index){
		if(index<0){
			return !edge;
		}
		if(index+1>bans.Length){
			return !edge;
		}else if(index < bans.Length && index > -1){
			return bans[index] == 1;
		}
		return false;
	}

	/// <summary>
	/// Example with count 7, cols 3 and edge false: index 5 is row 1, column 2. RIGHT gives column
	/// 3; index 6 is not banned, so the loop stops. Column 3 exceeds colMax 2 and wraps to 0,
	/// returning 3.
	/// </summary>
	public int getNext(Direct direct,int index = 0){
		if(customed){
			return getNextCustomed(direct,index);
		}
		index = Math.Min(index,count-1);
		int row = index/cols;
		int col = index%cols;
		int colMax = getColMax(row);
		int rowMax = getRowMax();
		// getColMax yields -1 for a full last row (count a multiple of cols), so this falls back
		// to the last column.
		if(colMax == -1){
			colMax = cols -1;
		}

		if(direct == Direct.LEFT){
			int lastCol = col;
			--col;
			if(col <= -1){
				if(edge){
					col = 0;
				}else{
					col = colMax;
				}
			}
			while (isBan(row*cols+col)){
				--col;
				if(col <= -1){
					if(edge){
						col=0;
						if(isBan(row*cols+col)){
							col = lastCol;
							break;
						}
					}else{
						col = colMax;  
					}
				}
			}

			if(col <= -1){
				if(edge){
					col=0;
				}else{
					col = colMax;
				}
			}
		}else if(direct == Direct.RIGHT){
			int lastCol = col;
			++col;
			while(isBan(row*cols+col)){
				++col;
				if(col > colMax){
					if(!edge){
						col = 0;
					}else{
						col = colMax;
						if(isBan(row*cols+col)){
							col = lastCol;
							break;
						}
					}
				}
			}
			if(col > colMax){
				if(!edge){
					col = 0;
				}else{
					col = colMax;
				}
			}
		}else if(direct == Direct.UP){
			int lastRow = row;
			--row;
			int nextIndex = 0;
			int lastCol = col;
			// Example with count 7, cols 3, edge false and index 1: row -1 is banned by isBan, so
			// row wraps to 2. Index 7 is past the end, so the column shifts to 0 and index 6 is
			// returned.
			while (isBan(row*cols+col)){
				--row;
				if(row<= -1){
					row=rowMax-1;
					if(isBan(row*cols+col)){
						--col;
					}
				}else{
					--col;
					if(col<=-1){
						row = lastRow;
						col = lastCol;
						break;
					}
				}
			}
			if(row<0){
				if(!edge){
					row = rowMax-1;
					col = colMax-1;
				}else{
					row = 0;
				}
			}
			nextIndex = row*cols+col;
			if(nextIndex > count-1){
				row=row-1;
			}
		}else if(direct == Direct.DOWN){
			int lastRow = row;
			++row;
			int nextIndex = 0;
			int lastCol = col;
			while (isBan(row*cols+col)){
				if(row>=rowMax){
					row = 0;
					if(isBan(row*cols+col)){
						--col;
					}
				}else{
					--col;
					if(col<=-1){
						row = lastRow;
						col = lastCol;
						break;
					}
				}
			}
			nextIndex = row*cols+col;
			if(nextIndex > count-1){
				if(!edge){
					row = 0;
				}else{
					row = rowMax -1;
				}
			} 
			if(row>=rowMax){
				if(!edge){
					row = 0;
				}else{
					row = rowMax -1;
				}
			}
		}
		// This clamp keeps every grid result at or below count-1 even when the chosen row is
		// shorter.
		return Math.Min(row*cols+col,count-1);
	}

	/// <summary>
	/// Looks up the entry keyed by the index as a string and converts its direction value with
	/// Convert.ToInt32. A missing table, entry or direction key returns the index unchanged, and a
	/// non-numeric value throws FormatException.
	/// </summary>
	private int getNextCustomed(Direct direct,int index = 0){
		if(customedMap == null){
			return index;
		}
		Hashtable map = customedMap[index.ToString()] as Hashtable;
		if(map == null){
			Debug.Log("no map");
			return index;
		}
		if(direct == Direct.LEFT){
			if(map["left"]==null) return index;
			string left = map["left"].ToString();
			if(left != null){
				return Convert.ToInt32(left);
			}
		}else if(direct == Direct.RIGHT){
			if(map["right"]==null) return index;
			string right = map["right"].ToString();
			if(right != null){
				return Convert.ToInt32(right);
			}
		}else if(direct == Direct.UP){
			if(map["up"]==null) return index;
			string up = map["up"].ToString();
			if(up != null){
				return Convert.ToInt32(up);
			}
		}else if(direct == Direct.DOWN){
			if(map["down"]==null) return index;
			string down = map["down"].ToString();
			if(down != null){
				return Convert.ToInt32(down);
			}
		}
		return index;
	}


	private int getColMax(int row){
		int rowMax = getRowMax();
		if(row == 0 && count%cols == 0){
			return cols -1;
		}else{
			return row < rowMax-1? cols-1 : count%cols- 1;
		}
	}

	private int getRowMax(){
		return Mathf.CeilToInt(count*1f/cols);
	}

}
