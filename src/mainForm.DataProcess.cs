/*
 * Interprets each reply received over the meter link, using the shared field flowNo to tell which
 * step of a request sequence the reply answers, then sets flowNo and calls the step method that
 * sends the next request. Three sequences have the same shape: an exact match against fixed
 * five-byte patterns (flows 1, 5, 9), a checksum test comparing XOR's result with the final byte
 * (flows 2, 6, 10), then either register parsing (flow 4 keyed by listCode, flow 8 keyed by
 * readOnceCode) or one-byte write answers (flows 11 to 13). Failure paths set flowNo to 0, call
 * Ctrl_Btn(true), stop the timer named by timerNo and show a message box. Parsed values are
 * written as text into returnDataBox, and a few update labels and address_edt. The lists tt_cmd
 * and ww_cmd and the string strtemp carry work from one reply to the next, so their contents
 * matter between calls.
 */
using System;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace IEC1107C_4P
{
	public partial class mainForm : Form
	{
		/// <summary>
		/// Handles one received reply according to the current flowNo. There is no case for 0 and
		/// no default, so while flowNo is 0 or any unlisted value the reply is ignored here.
		/// Offsets, the checksum position and loop bounds are all derived from readbuffer.Length. A
		/// branch that continues a sequence sets flowNo before calling the step method, so the
		/// reply to that step's request arrives in the matching case on the next call.
		/// </summary>
		private void DataProcess(byte[] readbuffer, int len)
		{
			switch (flowNo)
			{
			// Flow 1 classifies the reply by exact comparison, through byteEquals, with seven
			// five-byte patterns: six accepted ones and one refusal. The arrays are rebuilt on
			// every call and are only read.
			case 1:
			{
				byte[] b_AS = new byte[]
				{
					47,
					65,
					83,
					13,
					10
				};
				byte[] b_AD = new byte[]
				{
					47,
					65,
					68,
					13,
					10
				};
				byte[] b_AB = new byte[]
				{
					47,
					65,
					66,
					13,
					10
				};
				byte[] b_BS = new byte[]
				{
					47,
					66,
					83,
					13,
					10
				};
				byte[] b_BD = new byte[]
				{
					47,
					66,
					68,
					13,
					10
				};
				byte[] b_BB = new byte[]
				{
					47,
					66,
					66,
					13,
					10
				};
				byte[] b_err4P = new byte[]
				{
					47,
					49,
					80,
					13,
					10
				};
				// Any of the six accepted patterns moves the sequence on. The label and the s2t
				// and isV fields are changed only when Raddr is 1; otherwise they keep their
				// current values and only the radio button and flow change.
				if (byteEquals(b_AS, readbuffer) || byteEquals(b_AD, readbuffer) || byteEquals(b_AB, readbuffer) || byteEquals(b_BS, readbuffer) || byteEquals(b_BD, readbuffer) || byteEquals(b_BB, readbuffer))
				{
					if (mainForm.Raddr == 1)
					{
						// The pattern-to-TypeStr mapping is not in order: the second pattern
						// selects TypeStr[2] and the third TypeStr[1], the fifth selects
						// TypeStr[5] and the sixth TypeStr[4]. s2t takes 1, 2, 2, 3, 0, 0 across
						// the six patterns, and isV is 1 for the second and fifth only. Flow 5
						// repeats this mapping and flow 9 repeats it without isV, so a change here
						// has to be made in all three places.
						if (byteEquals(b_AS, readbuffer))
						{
							this.type_lb.Text = this.TypeStr[0];
							mainForm.s2t = 1;
							isV = 0;
						}
						else if (byteEquals(b_AD, readbuffer))
						{
							this.type_lb.Text = this.TypeStr[2];
							mainForm.s2t = 2;
							isV = 1;
						}
						else if (byteEquals(b_AB, readbuffer))
						{
							this.type_lb.Text = this.TypeStr[1];
							mainForm.s2t = 2;
							isV = 0;
						}
						else if (byteEquals(b_BS, readbuffer))
						{
							this.type_lb.Text = this.TypeStr[3];
							mainForm.s2t = 3;
							isV = 0;
						}
						else if (byteEquals(b_BD, readbuffer))
						{
							this.type_lb.Text = this.TypeStr[5];
							mainForm.s2t = 0;
							isV = 1;
						}
						else if (byteEquals(b_BB, readbuffer))
						{
							this.type_lb.Text = this.TypeStr[4];
							mainForm.s2t = 0;
							isV = 0;
						}
					}
					// Whichever pattern matched, the 4P radio button is checked and flow 2 begins.
					// step02 sends the request whose reply is checked in case 2.
					this._4P_rbtn.Checked = true;
					flowNo = 2;
					this.step02();
				}
				else
				{
					// The seventh pattern is a recognised refusal and shows zhuBack[14]; any reply
					// matching none of the seven shows zhuBack[15]. Both paths end the sequence
					// the same way.
					if (byteEquals(b_err4P, readbuffer))
					{
						this.Ctrl_Btn(true);
						flowNo = 0;
						// timerNo records which timer guards the current exchange: 0 for timerOut, 1
						// for timer1. Only that timer is stopped.
						if (mainForm.timerNo == 0)
						{
							this.timerOut.Stop();
						}
						else
						{
							if (mainForm.timerNo == 1)
							{
								this.timer1.Stop();
							}
						}
						MessageBox.Show(this.zhuBack[14]);
					}
					else
					{
						// With flowNo back at 0 no case matches, so a late reply belonging to this
						// sequence is dropped by this method.
						this.Ctrl_Btn(true);
						flowNo = 0;
						if (mainForm.timerNo == 0)
						{
							this.timerOut.Stop();
						}
						else
						{
							if (mainForm.timerNo == 1)
							{
								this.timer1.Stop();
							}
						}
						MessageBox.Show(this.zhuBack[15]);
					}
				}
				break;
			}
			// Flow 2 accepts the reply only when XOR, given the buffer and the count Length - 1,
			// returns a value equal to the final byte. A zero-length buffer makes that index -1
			// and throws IndexOutOfRangeException before any comparison.
			case 2:
				if (this.XOR(readbuffer, readbuffer.Length - 1) == readbuffer[readbuffer.Length - 1])
				{
					// A good checksum moves the sequence to flow 4. step04 is called, and its
					// reply is parsed in case 4 according to listCode.
					flowNo = 4;
					this.step04();
				}
				else
				{
					// A failed checksum ends the sequence with zhuBack[16]; no retry is attempted
					// here.
					this.Ctrl_Btn(true);
					flowNo = 0;
					if (mainForm.timerNo == 0)
					{
						this.timerOut.Stop();
					}
					else if (mainForm.timerNo == 1)
					{
						this.timer1.Stop();
					}
					MessageBox.Show(this.zhuBack[16]);
				}
				break;
			// Flow 4 parses a data reply according to the register code in listCode. Buttons and timer
			// are released first, so a further step04 below must re-arm anything it needs.
			case 4:
			{
				this.Ctrl_Btn(true);
				flowNo = 0;
				if (mainForm.timerNo == 0)
				{
					this.timerOut.Stop();
				}
				else
				{
					if (mainForm.timerNo == 1)
					{
						this.timer1.Stop();
					}
				}
				// indexx is the absolute position of the first comma. indexy and indexz are the
				// positions of the second and third commas counted from just after the previous
				// comma, not from the start of the reply. A missing comma leaves -1 at that level,
				// and any later level stays 0.
				int indexx = 0;
				int indexy = 0;
				int indexz = 0;
				string str1;
				string str2;
				string str3;
				if (this.XOR(readbuffer, readbuffer.Length - 1) == readbuffer[readbuffer.Length - 1])
				{
					// ASCII decoding gives one char per byte, so string positions found here are
					// also byte offsets into readbuffer. Example: first field at bytes 6–15 gives
					// indexx 16; the second field starts at 17 and its comma 10 characters later,
					// so indexy is 10 and that comma is at 27; the third field starts at 28, and
					// indexz 10 puts its comma at 38 and the fourth field at 39.
					str1 = Encoding.ASCII.GetString(readbuffer);
					indexx = str1.IndexOf(",");
					if (indexx != -1)
					{
						str2 = str1.Substring(indexx + 1);
						indexy = str2.IndexOf(",");
						if (indexy != -1)
						{
							str3 = str1.Substring(indexx + 1 + indexy + 1);
							indexz = str3.IndexOf(",");
						}
					}
					// In every layout below the data starts at byte 6. Many cases take the last
					// field with count indexx - 6, so they rely on it being as wide as the first.
					// The separator byte after a field is copied into the output with a one-byte
					// GetString. A reply without a comma leaves indexx at -1, so indexx - 6 is
					// negative and GetString throws ArgumentOutOfRangeException in those cases.
					switch (mainForm.listCode)
					{
					case 1:
					{
						// ChVer is called fresh in each case. A result of 1 selects a two-field
						// layout and 2 to 10 a three-field layout with a total; any other result
						// appends nothing, yet the tt_cmd queue below still advances.
						int chver = this.ChVer();
						if (chver == 1)
						{
							// Two fields of equal width: T1 covers bytes 6 to indexx - 1, and T2
							// starts right after the comma with the same width. With indexx 16, T1
							// is bytes 6–15 and T2 bytes 17–26.
							this.returnDataBox.AppendText(this.readmore[0] + " " + this.select.groupBox1.Text + "\rT1:  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "  T2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexx - 6) + " kWh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								// Three fields of equal width w = indexx - 6. T2 ends at indexx +
								// w, so its separator sits at 2 * indexx - 5 and the total starts
								// at 2 * indexx - 4. With indexx 16 and w 10: T2 is bytes 17–26,
								// the separator is byte 27 and the total is bytes 28–37.
								this.returnDataBox.AppendText(this.readmore[0] + " " + this.select.groupBox1.Text + "\rT1:  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "\nT2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexx - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, 2 * indexx - 5, 1) + "\nTotal:  " + Encoding.ASCII.GetString(readbuffer, 2 * indexx - 4, indexx - 6) + " kWh\r");
							}
						}
						break;
					}
					// Code 2 uses the same two layouts as code 1, with readmore[1] as the heading.
					case 2:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readmore[1] + " " + this.select.groupBox1.Text + "\rT1:  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "  T2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexx - 6) + " kWh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.returnDataBox.AppendText(this.readmore[1] + " " + this.select.groupBox1.Text + "\rT1:  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "\nT2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexx - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, 2 * indexx - 5, 1) + "\nTotal:  " + Encoding.ASCII.GetString(readbuffer, 2 * indexx - 4, indexx - 6) + " kWh\r");
							}
						}
						break;
					}
					case 3:
					{
						int chver = this.ChVer();
						// For ChVer 1 the reply carries four fields with widths indexx - 6,
						// indexy, indexz and again indexx - 6, each followed by its separator
						// byte. With all widths 10 the fields lie at bytes 6–15, 17–26, 28–37 and
						// 39–48.
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readmore[2] + " " + this.select.groupBox1.Text + "\rT1 L1 " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "\rT2 L1 " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1) + "\rT1 L1 " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz, 1) + "\rT2 L1 " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6) + " kWh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								// For ChVer 2 to 10 the four lines are held in strtemp instead of
								// being shown, because the total comes in a second reply. strtemp
								// keeps its value between calls and is overwritten by the next
								// multi-part read.
								this.strtemp = string.Concat(new string[]
								{
									"T1 L1 ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, 6, indexx - 6),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx, 1),
									"\rT2 L1 ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1),
									"\rT1 L1 ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz, 1),
									"\rT2 L1 ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6),
									" kWh\r"
								});
								// Switching listCode to 333 sends the next reply in flow 4 to the
								// total branch. flowNo was cleared at the top of this case, so it
								// is set back to 4 before step04 sends the follow-up request.
								mainForm.listCode = 333;
								flowNo = 4;
								this.step04();
								// Returning here skips the tt_cmd check at the end of the case, so
								// queued codes wait until the 333 reply has been handled. Case 333
								// then breaks normally and the queue resumes.
								return;
							}
						}
						break;
					}
					case 333:
						// The total is read as exactly 10 characters from byte 6, independent of
						// any comma position, and is appended before the stored lines, so Total
						// appears above the per-tariff values. The 444, 555, 999, 101010 and
						// 111111 branches follow the same rule.
						this.returnDataBox.AppendText(this.readmore[2] + " " + this.select.groupBox1.Text + "\rTotal L1 :  " + Encoding.ASCII.GetString(readbuffer, 6, 10) + " kWh\n");
						this.returnDataBox.AppendText(this.strtemp);
						break;
					// Code 4 repeats code 3 for L2, with readmore[3] and follow-up code 444.
					case 4:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readmore[3] + " " + this.select.groupBox1.Text + "\rT1 L2 " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "\rT2 L2 " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1) + "\rT1 L2 " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz, 1) + "\rT2 L2 " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6) + " kWh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.strtemp = string.Concat(new string[]
								{
									"T1 L2 ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, 6, indexx - 6),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx, 1),
									"\rT2 L2 ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1),
									"\rT1 L2 ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz, 1),
									"\rT2 L2 ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6),
									" kWh\r"
								});
								mainForm.listCode = 444;
								flowNo = 4;
								this.step04();
								return;
							}
						}
						break;
					}
					case 444:
						this.returnDataBox.AppendText(this.readmore[3] + " " + this.select.groupBox1.Text + "\rTotal L2 :  " + Encoding.ASCII.GetString(readbuffer, 6, 10) + " kWh\n");
						this.returnDataBox.AppendText(this.strtemp);
						break;
					// Code 5 repeats code 3 for L3, with readmore[4] and follow-up code 555.
					case 5:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readmore[4] + " " + this.select.groupBox1.Text + "\rT1 L3 " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "\rT2 L3 " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1) + "\rT1 L3 " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz, 1) + "\rT2 L3 " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6) + " kWh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.strtemp = string.Concat(new string[]
								{
									"T1 L3 ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, 6, indexx - 6),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx, 1),
									"\rT2 L3 ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1),
									"\rT1 L3 ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz, 1),
									"\rT2 L3 ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6),
									" kWh\r"
								});
								mainForm.listCode = 555;
								flowNo = 4;
								this.step04();
								return;
							}
						}
						break;
					}
					case 555:
						this.returnDataBox.AppendText(this.readmore[4] + " " + this.select.groupBox1.Text + "\rTotal L3 :  " + Encoding.ASCII.GetString(readbuffer, 6, 10) + " kWh\n");
						this.returnDataBox.AppendText(this.strtemp);
						break;
					case 6:
						// Code 6 reads three fields with widths indexx - 6, indexy and again
						// indexx - 6. The first value carries no tariff prefix, and the next two
						// are labelled T1 and T2.
						this.returnDataBox.AppendText(this.readmore[5] + " " + this.select.groupBox1.Text + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "\rT1  " + this.readmore[5] + " " + this.select.groupBox1.Text + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1) + "\rT2  " + this.readmore[5] + " " + this.select.groupBox1.Text + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexx - 6) + " kWh\r");
						break;
					// Codes 7 to 12 mirror codes 1 to 6, using groupBox2's text and the kVarh unit
					// in place of groupBox1 and kWh.
					case 7:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							// In this two-field layout no space or line break comes before T2, so
							// it follows the separator byte on the same line.
							this.returnDataBox.AppendText(this.readmore[0] + " " + this.select.groupBox2.Text + "\rT1:  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "T2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexx - 6) + " kVarh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								// Same offsets as code 1's three-field layout: with indexx 16 the
								// separator is byte 27 and the total is bytes 28–37.
								this.returnDataBox.AppendText(this.readmore[0] + " " + this.select.groupBox2.Text + "\rT1:  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "\nT2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexx - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, 2 * indexx - 5, 1) + "\nTotal:  " + Encoding.ASCII.GetString(readbuffer, 2 * indexx - 4, indexx - 6) + " kVarh\r");
							}
						}
						break;
					}
					case 8:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readmore[1] + " " + this.select.groupBox2.Text + "\rT1:  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "T2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexx - 6) + " kVarh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.returnDataBox.AppendText(this.readmore[1] + " " + this.select.groupBox2.Text + "\rT1:  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "\nT2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexx - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, 2 * indexx - 5, 1) + "\nTotal  " + Encoding.ASCII.GetString(readbuffer, 2 * indexx - 4, indexx - 6) + " kVarh\r");
							}
						}
						break;
					}
					case 9:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readmore[2] + " " + this.select.groupBox2.Text + "\rT1 L1  " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "\rT2 L1  " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1) + "\rT1 L1  " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz, 1) + "\rT2 L1  " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6) + " kVarh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								// Code 9 stores its L1 lines and chains to 999. Codes 10 and 11 do
								// the same for L2 and L3 with 101010 and 111111. Each follow-up
								// code is the one whose total branch prints the stored text.
								this.strtemp = string.Concat(new string[]
								{
									"T1 L1  ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, 6, indexx - 6),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx, 1),
									"\rT2 L1  ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1),
									"\rT1 L1  ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz, 1),
									"\rT2 L1  ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6),
									" kVarh\r"
								});
								// listCode 999 routes the next reply to the reactive L1 total
								// branch; the return below holds the tt_cmd queue until then.
								mainForm.listCode = 999;
								flowNo = 4;
								this.step04();
								return;
							}
						}
						break;
					}
					case 999:
						this.returnDataBox.AppendText(this.readmore[2] + " " + this.select.groupBox2.Text + "\rTotal L1 :  " + Encoding.ASCII.GetString(readbuffer, 6, 10) + " kVarh\n");
						this.returnDataBox.AppendText(this.strtemp);
						break;
					case 10:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readmore[3] + " " + this.select.groupBox2.Text + "\rT1 L2  " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "\rT2 L2  " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1) + "\rT1 L2  " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz, 1) + "\rT2 L2  " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6) + " kVarh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.strtemp = string.Concat(new string[]
								{
									"T1 L2  ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, 6, indexx - 6),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx, 1),
									"\rT2 L2  ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1),
									"\rT1 L2  ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz, 1),
									"\rT2 L2  ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6),
									" kVarh\r"
								});
								mainForm.listCode = 101010;
								flowNo = 4;
								this.step04();
								return;
							}
						}
						break;
					}
					case 101010:
						this.returnDataBox.AppendText(this.readmore[3] + " " + this.select.groupBox2.Text + "\rTotal L2 :  " + Encoding.ASCII.GetString(readbuffer, 6, 10) + " kVarh\n");
						this.returnDataBox.AppendText(this.strtemp);
						break;
					case 11:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readmore[4] + " " + this.select.groupBox2.Text + "\rT1 L3  " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "\rT2 L3  " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1) + "\rT1 L3  " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz, 1) + "\rT2 L3  " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6) + " kVarh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.strtemp = string.Concat(new string[]
								{
									"T1 L3  ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, 6, indexx - 6),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx, 1),
									"\rT2 L3  ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1),
									"\rT1 L3  ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz, 1),
									"\rT2 L3  ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6),
									" kVarh\r"
								});
								mainForm.listCode = 111111;
								flowNo = 4;
								this.step04();
								return;
							}
						}
						break;
					}
					case 111111:
						this.returnDataBox.AppendText(this.readmore[4] + " " + this.select.groupBox2.Text + "\rTotal L3 :  " + Encoding.ASCII.GetString(readbuffer, 6, 10) + " kVarh\n");
						this.returnDataBox.AppendText(this.strtemp);
						break;
					case 12:
						this.returnDataBox.AppendText(this.readmore[5] + " " + this.select.groupBox2.Text + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx, 1) + "\rT1  " + this.readmore[5] + " " + this.select.groupBox2.Text + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy, 1) + "\rT2  " + this.readmore[5] + " " + this.select.groupBox2.Text + ":  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexx - 6) + " kVarh\r");
						break;
					case 13:
						// Three phase values with widths indexx - 6, indexy and indexx - 6; the
						// third field starts after the second comma. Code 14 uses the same layout
						// for currents in amperes.
						this.returnDataBox.AppendText(this.readmore[6] + "\rL1:  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " V\rL2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy) + " V\rL3:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexx - 6) + " V\r");
						break;
					case 14:
						this.returnDataBox.AppendText(this.readmore[7] + "\rL1:  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " A\rL2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy) + " A\rL3:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexx - 6) + " A\r");
						break;
					case 15:
						// Four values: the first labelled with readmore[5], then L1 to L3, with
						// widths indexx - 6, indexy, indexz and indexx - 6. Codes 36 and 16 use
						// the identical layout with kvar and kVA.
						this.returnDataBox.AppendText(this.readmore[8] + "\r" + this.readmore[5] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kW\rL1:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy) + " kW\rL2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz) + " kW\rL3:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6) + " kW\r");
						break;
					case 36:
						this.returnDataBox.AppendText("Total/L1/L2/L3Reactive power\r" + this.readmore[5] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kvar\rL1:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy) + " kvar\rL2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz) + " kvar\rL3:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6) + " kvar\r");
						break;
					case 16:
						this.returnDataBox.AppendText(this.readmore[9] + "\r" + this.readmore[5] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + " kVA\rL1:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexy) + " kVA\rL2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexz) + " kVA\rL3:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6) + " kVA\r");
						break;
					case 17:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							// For ChVer 1 each value is joined from two parts around a dot, and
							// int.Parse drops leading zeros from the integer part and throws
							// FormatException on non-digits. The first field's counts come from
							// indexx - 9, so they fit only when indexx is 11: bytes 6–7 form the
							// integer, byte 8 is skipped and bytes 9–10 form the fraction; 05 and
							// 25 there give 5.25.
							this.returnDataBox.AppendText(string.Concat(new object[]
							{
								this.readmore[10],
								"\r",
								this.readmore[5],
								":  ",
								int.Parse(Encoding.ASCII.GetString(readbuffer, 6, indexx - 9)),
								".",
								Encoding.ASCII.GetString(readbuffer, indexx - 2, indexx - 9),
								"\rL1:  ",
								int.Parse(Encoding.ASCII.GetString(readbuffer, indexx + 1, 2)),
								".",
								Encoding.ASCII.GetString(readbuffer, indexx + 4, 2),
								"\rL2:  ",
								int.Parse(Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, 2)),
								".",
								Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 4, 2),
								"\rL3:  ",
								int.Parse(Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, 2)),
								".",
								Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 4, 2),
								"\r"
							}));
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								// For ChVer 2 to 10 the four values are shown as sent, each taken
								// with width indexx - 6 from its field start.
								this.returnDataBox.AppendText(this.readmore[10] + "\r" + this.readmore[5] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx - 6) + "\rL1:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1, indexx - 6) + "\rL2:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1, indexx - 6) + "\rL3:  " + Encoding.ASCII.GetString(readbuffer, indexx + 1 + indexy + 1 + indexz + 1, indexx - 6) + "\r");
							}
						}
						break;
					}
					case 18:
						// Frequency is five characters from byte 6, shown as sent.
						this.returnDataBox.AppendText(this.readmore[11] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 5) + " Hz\r");
						break;
					case 19:
						// The two characters at bytes 6–7 are parsed as an integer, so 09 gives 9.
						// The values 1, 4, 5, 6, 9, 10 and 11 each append a label, and any other
						// number appends nothing. int.Parse runs again for every comparison and
						// throws FormatException on non-numeric text.
						if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 1)
						{
							this.returnDataBox.AppendText(this.readmore[12] + "\r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[17] + "\r");
						}
						else
						{
							if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 4)
							{
								this.returnDataBox.AppendText(this.readmore[12] + "\r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[18] + "\r");
							}
							else
							{
								if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 5)
								{
									this.returnDataBox.AppendText(this.readmore[12] + "\r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[19] + "\r");
								}
								else
								{
									if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 6)
									{
										this.returnDataBox.AppendText(this.readmore[12] + "\r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[20] + "\r");
									}
									else
									{
										if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 9)
										{
											this.returnDataBox.AppendText(this.readmore[12] + "\r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[21] + "(register and LED not cummulated)\r");
										}
										else
										{
											if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 10)
											{
												this.returnDataBox.AppendText(this.readmore[12] + "\r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[21] + " (register and LED cummulated by actual flow calculation)\r");
											}
											else
											{
												if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 11)
												{
													this.returnDataBox.AppendText(this.readmore[12] + "\r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[21] + "(not cummulated, LED flashes cummulated)\r");
												}
											}
										}
									}
								}
							}
						}
						break;
					case 20:
						// Nine characters from byte 6, shown with an imp/kWh unit.
						this.returnDataBox.AppendText(this.readmore[13] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 9) + " imp/kWh\r");
						break;
					case 21:
						// A ChVer result below 9 parses four characters as an integer and appends
						// :5, so 0100 becomes 100:5; a result of 9 or above shows six characters
						// as sent.
						if (this.ChVer() < 9)
						{
							this.returnDataBox.AppendText(string.Concat(new object[]
							{
								this.readmore[14],
								":  ",
								int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 4)),
								":5\r"
							}));
						}
						else
						{
							this.returnDataBox.AppendText(this.readmore[14] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 6) + "\r");
						}
						break;
					case 22:
						// Eight characters from byte 6, shown as sent.
						this.returnDataBox.AppendText(this.readmore[15] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 8) + "\r");
						break;
					case 23:
						// Two characters are parsed as an integer, so 05 is shown as 5 s.
						this.returnDataBox.AppendText(string.Concat(new object[]
						{
							this.readmore[16],
							":  \r",
							"     ",
							int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)),
							" s\r"
						}));
						break;
					case 24:
						this.returnDataBox.AppendText(this.readmore[17] + ":  \r");
						// One flag per byte from byte 6, excluding the last three bytes, so the
						// loop runs Length - 9 times. A 17-byte reply yields flags 1 to 8 from
						// bytes 6–13. Each byte is parsed as one digit and its flag text appended;
						// a reply of 9 bytes or fewer appends only the heading.
						for (int i = 0; i < readbuffer.Length - 9; i++)
						{
							this.returnDataBox.AppendText(string.Concat(new object[]
							{
								this.zhuBack[54],
								":  ",
								i + 1,
								"  ",
								this.flag(int.Parse(Encoding.ASCII.GetString(readbuffer, 6 + i, 1))),
								"\r"
							}));
						}
						break;
					case 25:
						// The digit at byte 6 selects the rate: 1 to 6 give 9600, 4800, 2400,
						// 1200, 600 and 300. Any other digit appends nothing.
						if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 1)
						{
							this.returnDataBox.AppendText(this.readmore[18] + ":  9600\r");
						}
						else
						{
							if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 2)
							{
								this.returnDataBox.AppendText(this.readmore[18] + ":  4800\r");
							}
							else
							{
								if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 3)
								{
									this.returnDataBox.AppendText(this.readmore[18] + ":  2400\r");
								}
								else
								{
									if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 4)
									{
										this.returnDataBox.AppendText(this.readmore[18] + ":  1200\r");
									}
									else
									{
										if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 5)
										{
											this.returnDataBox.AppendText(this.readmore[18] + ":  600\r");
										}
										else
										{
											if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 6)
											{
												this.returnDataBox.AppendText(this.readmore[18] + ":  300\r");
											}
										}
									}
								}
							}
						}
						break;
					case 26:
						// Three characters from byte 6, shown as sent.
						this.returnDataBox.AppendText(this.readmore[19] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 3) + "\r");
						break;
					case 27:
						this.returnDataBox.AppendText(this.readmore[20] + ":  \r");
						// Five one-digit flags at bytes 6 to 10. A flag equal to 1 picks the first
						// label of its pair and any other digit the second: the first two flags
						// pair zhuBack[24] with [25], and the last three pair [29] with [30]. A
						// non-digit byte makes int.Parse throw.
						if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 1)
						{
							this.returnDataBox.AppendText(this.zhuBack[22] + " " + this.zhuBack[24] + "\r");
						}
						else
						{
							this.returnDataBox.AppendText(this.zhuBack[22] + " " + this.zhuBack[25] + "\r");
						}
						if (int.Parse(Encoding.ASCII.GetString(readbuffer, 7, 1)) == 1)
						{
							this.returnDataBox.AppendText(this.zhuBack[23] + " " + this.zhuBack[24] + "\r");
						}
						else
						{
							this.returnDataBox.AppendText(this.zhuBack[23] + " " + this.zhuBack[25] + "\r");
						}
						if (int.Parse(Encoding.ASCII.GetString(readbuffer, 8, 1)) == 1)
						{
							this.returnDataBox.AppendText(this.zhuBack[26] + " " + this.zhuBack[29] + "\r");
						}
						else
						{
							this.returnDataBox.AppendText(this.zhuBack[26] + " " + this.zhuBack[30] + "\r");
						}
						if (int.Parse(Encoding.ASCII.GetString(readbuffer, 9, 1)) == 1)
						{
							this.returnDataBox.AppendText(this.zhuBack[27] + " " + this.zhuBack[29] + "\r");
						}
						else
						{
							this.returnDataBox.AppendText(this.zhuBack[27] + " " + this.zhuBack[30] + "\r");
						}
						if (int.Parse(Encoding.ASCII.GetString(readbuffer, 10, 1)) == 1)
						{
							this.returnDataBox.AppendText(this.zhuBack[28] + " " + this.zhuBack[29] + "\r");
						}
						else
						{
							this.returnDataBox.AppendText(this.zhuBack[28] + " " + this.zhuBack[30] + "\r");
						}
						break;
					case 28:
						// Nine characters from byte 6, with a kWh unit.
						this.returnDataBox.AppendText(this.readmore[21] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 9) + " kWh\r");
						break;
					case 29:
					{
						// The byte at 6 is compared as a one-character string: 0, 1 and 2 pick
						// zhuBack[32], [33] and [34], and any other character appends nothing.
						// Flow 8 shows this reading under code 31.
						string digit = Encoding.ASCII.GetString(readbuffer, 6, 1);
						if (digit == "0")
						{
							this.returnDataBox.AppendText(this.readmore[22] + ": " + this.zhuBack[32] + "\r");
						}
						else
						{
							if (digit == "1")
							{
								this.returnDataBox.AppendText(this.readmore[22] + ": " + this.zhuBack[33] + "\r");
							}
							else
							{
								if (digit == "2")
								{
									this.returnDataBox.AppendText(this.readmore[22] + ": " + this.zhuBack[34] + "\r");
								}
							}
						}
						break;
					}
					case 30:
					{
						// 1 and 2 pick zhuBack[55] and [56], and 3 the literal Odd; other
						// characters append nothing. Flow 8 shows this reading under code 30.
						string digit = Encoding.ASCII.GetString(readbuffer, 6, 1);
						if (digit == "1")
						{
							this.returnDataBox.AppendText(this.readmore[23] + ":  " + this.zhuBack[55] + "\r");
						}
						else
						{
							if (digit == "2")
							{
								this.returnDataBox.AppendText(this.readmore[23] + ":  " + this.zhuBack[56] + "\r");
							}
							else
							{
								if (digit == "3")
								{
									this.returnDataBox.AppendText(this.readmore[23] + ":  Odd\r");
								}
							}
						}
						break;
					}
					case 31:
						// Eight characters from byte 6, labelled readmore[24].
						this.returnDataBox.AppendText(this.readmore[24] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 8) + "\r");
						break;
					case 33:
						// In the listCode table 33 is the quadrant reading and 32 the power-down
						// count. The readOnceCode table in flow 8 swaps those two numbers, so
						// codes cannot be carried between the two tables.
						this.returnDataBox.AppendText(string.Concat(new string[]
						{
							"Quadrant: Total: ",
							Encoding.ASCII.GetString(readbuffer, 6, 1),
							", L1: ",
							Encoding.ASCII.GetString(readbuffer, 7, 1),
							", L2: ",
							Encoding.ASCII.GetString(readbuffer, 8, 1),
							", L3: ",
							Encoding.ASCII.GetString(readbuffer, 9, 1),
							"\n"
						}));
						break;
					case 34:
						// One character from byte 6 after a literal T prefix.
						this.returnDataBox.AppendText("Set Tariff: T" + Encoding.ASCII.GetString(readbuffer, 6, 1) + "\n");
						break;
					case 32:
						this.returnDataBox.AppendText("Powerdown Count: " + Encoding.ASCII.GetString(readbuffer, 6, 4) + "\n");
						break;
					case 35:
						// Four characters from byte 6, shown as sent.
						this.returnDataBox.AppendText("LCD Password: " + Encoding.ASCII.GetString(readbuffer, 6, 4) + "\n");
						break;
					}
				}
				else
				{
					// A bad checksum shows a message naming the reading. Each follow-up code
					// shares the message of its base code. Buttons and timer were already released
					// at the top of the case.
					switch (mainForm.listCode)
					{
					case 1:
						MessageBox.Show(this.readmore[0] + " " + this.select.groupBox1.Text + " " + this.zhuBack[31]);
						break;
					case 2:
						MessageBox.Show(this.readmore[1] + " " + this.select.groupBox1.Text + " " + this.zhuBack[31]);
						break;
					case 3:
					case 333:
						MessageBox.Show(this.readmore[2] + " " + this.readmore[5] + " " + this.select.groupBox1.Text + " " + this.zhuBack[31]);
						break;
					case 4:
					case 444:
						MessageBox.Show(this.readmore[3] + " " + this.readmore[5] + " " + this.select.groupBox1.Text + " " + this.zhuBack[31]);
						break;
					case 5:
					case 555:
						MessageBox.Show(this.readmore[4] + " " + this.readmore[5] + " " + this.select.groupBox1.Text + " " + this.zhuBack[31]);
						break;
					case 6:
						MessageBox.Show(this.readmore[5] + " " + this.select.groupBox1.Text + " " + this.zhuBack[31]);
						break;
					case 7:
						MessageBox.Show(this.readmore[0] + " " + this.select.groupBox2.Text + " " + this.zhuBack[31]);
						break;
					case 8:
						MessageBox.Show(this.readmore[1] + " " + this.select.groupBox2.Text + " " + this.zhuBack[31]);
						break;
					case 9:
					case 999:
						MessageBox.Show(this.readmore[2] + " " + this.readmore[5] + " " + this.select.groupBox2.Text + " " + this.zhuBack[31]);
						break;
					case 10:
					case 101010:
						MessageBox.Show(this.readmore[3] + " " + this.readmore[5] + " " + this.select.groupBox2.Text + " " + this.zhuBack[31]);
						break;
					case 11:
					case 111111:
						MessageBox.Show(this.readmore[4] + " " + this.readmore[5] + " " + this.select.groupBox2.Text + " " + this.zhuBack[31]);
						break;
					case 12:
						MessageBox.Show(this.readmore[5] + " " + this.select.groupBox2.Text + " " + this.zhuBack[31]);
						break;
					case 13:
						MessageBox.Show(this.readmore[6] + " " + this.zhuBack[31]);
						break;
					case 14:
						MessageBox.Show(this.readmore[7] + " " + this.zhuBack[31]);
						break;
					case 15:
						MessageBox.Show(this.readmore[8] + " " + this.zhuBack[31]);
						break;
					case 16:
						MessageBox.Show(this.readmore[9] + " " + this.zhuBack[31]);
						break;
					case 17:
						MessageBox.Show(this.readmore[10] + " " + this.zhuBack[31]);
						break;
					case 18:
						MessageBox.Show(this.readmore[11] + " " + this.zhuBack[31]);
						break;
					case 19:
						MessageBox.Show(this.readmore[12] + " " + this.zhuBack[31]);
						break;
					case 20:
						MessageBox.Show(this.readmore[13] + " " + this.zhuBack[31]);
						break;
					case 21:
						MessageBox.Show(this.readmore[14] + " " + this.zhuBack[31]);
						break;
					case 22:
						MessageBox.Show(this.readmore[15] + " " + this.zhuBack[31]);
						break;
					case 23:
						MessageBox.Show(this.readmore[16] + " " + this.zhuBack[31]);
						break;
					case 24:
						MessageBox.Show(this.readmore[17] + " " + this.zhuBack[31]);
						break;
					case 25:
						MessageBox.Show(this.readmore[18] + " " + this.zhuBack[31]);
						break;
					case 26:
						MessageBox.Show(this.readmore[19] + " " + this.zhuBack[31]);
						break;
					case 27:
						MessageBox.Show(this.readmore[20] + " " + this.zhuBack[31]);
						break;
					case 28:
						MessageBox.Show(this.readmore[21] + " " + this.zhuBack[31]);
						break;
					case 29:
						MessageBox.Show(this.readmore[22] + " " + this.zhuBack[31]);
						break;
					case 30:
						MessageBox.Show(this.readmore[23] + " " + this.zhuBack[31]);
						break;
					case 31:
						MessageBox.Show(this.readmore[24] + " " + this.zhuBack[31]);
						break;
					case 32:
						MessageBox.Show("Powerdown Count " + this.zhuBack[31]);
						break;
					case 33:
						MessageBox.Show("Quadrant " + this.zhuBack[31]);
						break;
					case 34:
						MessageBox.Show("Set Tariff " + this.zhuBack[31]);
						break;
					case 36:
						MessageBox.Show("Total/L1/L2/L3Reactive power " + this.zhuBack[31]);
						break;
					case 35:
						MessageBox.Show("LCD Password " + this.zhuBack[31]);
						break;
					}
					// Returning here leaves tt_cmd as it is, so queued codes are not read after a
					// checksum failure.
					return;
				}
				// After a successful parse the oldest queued code becomes listCode and is
				// requested through step04. flowNo must be set back to 4 because it was cleared
				// above. Each reply pulls the next code until tt_cmd is empty, and then the
				// sequence ends with buttons and timer already released.
				if (this.tt_cmd.Count > 0)
				{
					mainForm.listCode = this.tt_cmd[0];
					this.tt_cmd.RemoveAt(0);
					flowNo = 4;
					this.step04();
				}
				break;
			}
			// Flow 5 is the pattern check of the single-read sequence. It matches the same six
			// accepted patterns as flow 1 and adds an eighth refusal pattern, tested before the
			// zhuBack[14] one, that shows its own literal message. Success continues to flow 6
			// through step2.
			case 5:
			{
				byte[] b_AS2 = new byte[]
				{
					47,
					65,
					83,
					13,
					10
				};
				byte[] b_AD2 = new byte[]
				{
					47,
					65,
					68,
					13,
					10
				};
				byte[] b_AB2 = new byte[]
				{
					47,
					65,
					66,
					13,
					10
				};
				byte[] b_BS2 = new byte[]
				{
					47,
					66,
					83,
					13,
					10
				};
				byte[] b_BD2 = new byte[]
				{
					47,
					66,
					68,
					13,
					10
				};
				byte[] b_BB2 = new byte[]
				{
					47,
					66,
					66,
					13,
					10
				};
				byte[] b_err4P2 = new byte[]
				{
					47,
					49,
					80,
					13,
					10
				};
				byte[] b_err2P = new byte[]
				{
					47,
					50,
					80,
					13,
					10
				};
				if (byteEquals(b_AS2, readbuffer) || byteEquals(b_AD2, readbuffer) || byteEquals(b_AB2, readbuffer) || byteEquals(b_BS2, readbuffer) || byteEquals(b_BD2, readbuffer) || byteEquals(b_BB2, readbuffer))
				{
					// Label and field updates follow flow 1 exactly, including the Raddr gate.
					if (mainForm.Raddr == 1)
					{
						if (byteEquals(b_AS2, readbuffer))
						{
							this.type_lb.Text = this.TypeStr[0];
							mainForm.s2t = 1;
							isV = 0;
						}
						else if (byteEquals(b_AD2, readbuffer))
						{
							this.type_lb.Text = this.TypeStr[2];
							mainForm.s2t = 2;
							isV = 1;
						}
						else if (byteEquals(b_AB2, readbuffer))
						{
							this.type_lb.Text = this.TypeStr[1];
							mainForm.s2t = 2;
							isV = 0;
						}
						else if (byteEquals(b_BS2, readbuffer))
						{
							this.type_lb.Text = this.TypeStr[3];
							mainForm.s2t = 3;
							isV = 0;
						}
						else if (byteEquals(b_BD2, readbuffer))
						{
							this.type_lb.Text = this.TypeStr[5];
							mainForm.s2t = 0;
							isV = 1;
						}
						else if (byteEquals(b_BB2, readbuffer))
						{
							this.type_lb.Text = this.TypeStr[4];
							mainForm.s2t = 0;
							isV = 0;
						}
					}
					this._4P_rbtn.Checked = true;
					flowNo = 6;
					this.step2();
				}
				else
				{
					// Each refusal ends the sequence the same way and differs only in the message
					// shown.
					if (byteEquals(b_err2P, readbuffer))
					{
						this.Ctrl_Btn(true);
						flowNo = 0;
						if (mainForm.timerNo == 0)
						{
							this.timerOut.Stop();
						}
						else
						{
							if (mainForm.timerNo == 1)
							{
								this.timer1.Stop();
							}
						}
						MessageBox.Show("This is 2P meter!");
					}
					else
					{
						if (byteEquals(b_err4P2, readbuffer))
						{
							this.Ctrl_Btn(true);
							flowNo = 0;
							if (mainForm.timerNo == 0)
							{
								this.timerOut.Stop();
							}
							else
							{
								if (mainForm.timerNo == 1)
								{
									this.timer1.Stop();
								}
							}
							MessageBox.Show(this.zhuBack[14]);
						}
						else
						{
							this.Ctrl_Btn(true);
							flowNo = 0;
							if (mainForm.timerNo == 0)
							{
								this.timerOut.Stop();
							}
							else
							{
								if (mainForm.timerNo == 1)
								{
									this.timer1.Stop();
								}
							}
							MessageBox.Show(this.zhuBack[15]);
						}
					}
				}
				break;
			}
			// Flow 6 repeats flow 2's checksum test. Success continues to flow 8 through step4,
			// and that reply is parsed by readOnceCode.
			case 6:
				if (this.XOR(readbuffer, readbuffer.Length - 1) == readbuffer[readbuffer.Length - 1])
				{
					flowNo = 8;
					this.step4();
				}
				else
				{
					this.Ctrl_Btn(true);
					flowNo = 0;
					if (mainForm.timerNo == 0)
					{
						this.timerOut.Stop();
					}
					else if (mainForm.timerNo == 1)
					{
						this.timer1.Stop();
					}
					MessageBox.Show(this.zhuBack[16]);
				}
				break;
			// Flow 8 parses single-register replies selected by readOnceCode rather than listCode. It uses readone
			// labels and has no command queue. A checksum failure shows one generic message.
			case 8:
			{
				this.Ctrl_Btn(true);
				flowNo = 0;
				if (mainForm.timerNo == 0)
				{
					this.timerOut.Stop();
				}
				else
				{
					if (mainForm.timerNo == 1)
					{
						this.timer1.Stop();
					}
				}
				// Comma positions are found as in flow 4: indexx2 is absolute, and indexy2 and
				// indexz2 are relative to the previous comma.
				int indexx2 = 0;
				int indexy2 = 0;
				int indexz2 = 0;
				string str4;
				string str5;
				string str6;
				if (this.XOR(readbuffer, readbuffer.Length - 1) == readbuffer[readbuffer.Length - 1])
				{
					str4 = Encoding.ASCII.GetString(readbuffer);
					indexx2 = str4.IndexOf(",");
					if (indexx2 != -1)
					{
						str5 = str4.Substring(indexx2 + 1);
						indexy2 = str5.IndexOf(",");
						if (indexy2 != -1)
						{
							str6 = str4.Substring(indexx2 + 1 + indexy2 + 1);
							indexz2 = str6.IndexOf(",");
						}
					}
					// The layouts here largely match flow 4, but headings come from readone, which
					// is indexed differently from readmore: codes 7 to 12 use readone[6] to
					// readone[11] rather than repeating the first six entries.
					switch (mainForm.readOnceCode)
					{
					case 1:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							// Unlike flow 4's two-field layout, T2 starts on a new line here.
							this.returnDataBox.AppendText(this.readone[0] + "\rT1  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\nT2  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexx2 - 6) + " kWh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.returnDataBox.AppendText(this.readone[0] + "\rT1  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\nT2  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexx2 - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, 2 * indexx2 - 5, 1) + "\nTotal  " + Encoding.ASCII.GetString(readbuffer, 2 * indexx2 - 4, indexx2 - 6) + " kWh\r");
							}
						}
						break;
					}
					case 2:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readone[1] + "\rT1  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\nT2  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexx2 - 6) + " kWh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.returnDataBox.AppendText(this.readone[1] + "\rT1  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\nT2  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexx2 - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, 2 * indexx2 - 5, 1) + "\nTotal  " + Encoding.ASCII.GetString(readbuffer, 2 * indexx2 - 4, indexx2 - 6) + " kWh\r");
							}
						}
						break;
					}
					case 3:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readone[2] + "\rT1 L1 " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\rT2 L1 " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1) + "\rT1 L1 " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2, 1) + "\rT2 L1 " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6) + " kWh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.strtemp = string.Concat(new string[]
								{
									"T1 L1 ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx2, 1),
									"\rT2 L1 ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1),
									"\rT1 L1 ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2, 1),
									"\rT2 L1 ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6),
									" kWh\r"
								});
								// readOnceCode 333 and flowNo 8 send the total reply to case 333
								// below. Nothing follows the inner switch in this flow, so
								// breaking after step4 ends the call just as a return would.
								mainForm.readOnceCode = 333;
								flowNo = 8;
								this.step4();
							}
						}
						break;
					}
					case 333:
						// readOnceCode stays at 333 after this branch; nothing in this method
						// resets it.
						this.returnDataBox.AppendText(this.readone[2] + "\rTotal L1 :  " + Encoding.ASCII.GetString(readbuffer, 6, 10) + " kWh\r");
						this.returnDataBox.AppendText(this.strtemp);
						break;
					case 4:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readone[3] + "\rT1 L2 " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\rT2 L2 " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1) + "\rT1 L2 " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2, 1) + "\rT2 L2 " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6) + " kWh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.strtemp = string.Concat(new string[]
								{
									"T1 L2 ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx2, 1),
									"\rT2 L2 ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1),
									"\rT1 L2 ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2, 1),
									"\rT2 L2 ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6),
									" kWh\r"
								});
								mainForm.readOnceCode = 444;
								flowNo = 8;
								this.step4();
							}
						}
						break;
					}
					case 444:
						this.returnDataBox.AppendText(this.readone[3] + "\rTotal L2 :  " + Encoding.ASCII.GetString(readbuffer, 6, 10) + " kWh\r");
						this.returnDataBox.AppendText(this.strtemp);
						break;
					case 5:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readone[4] + "\rT1 L3 " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\rT2 L3 " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1) + "\rT1 L3 " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2, 1) + "\rT2 L3 " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6) + " kWh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.strtemp = string.Concat(new string[]
								{
									"T1 L3 ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx2, 1),
									"\rT2 L3 ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1),
									"\rT1 L3 ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2),
									" kWh",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2, 1),
									"\rT2 L3 ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6),
									" kWh\r"
								});
								mainForm.readOnceCode = 555;
								flowNo = 8;
								this.step4();
							}
						}
						break;
					}
					case 555:
						this.returnDataBox.AppendText(this.readone[4] + "\rTotal L3 :  " + Encoding.ASCII.GetString(readbuffer, 6, 10) + " kWh\r");
						this.returnDataBox.AppendText(this.strtemp);
						break;
					case 6:
						// Code 6 labels all three values with readone[5]. The widths are indexx2 -
						// 6, indexy2 and again indexx2 - 6, as in flow 4's code 6.
						this.returnDataBox.AppendText(this.readone[5] + "\r" + this.readone[5] + "  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\rT1  " + this.readone[5] + " " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2) + " kWh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1) + "\rT2  " + this.readone[5] + " " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexx2 - 6) + " kWh\r");
						break;
					case 7:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readone[6] + "\rT1  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "T2  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexx2 - 6) + " kVarh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.returnDataBox.AppendText(this.readone[6] + "\rT1  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\nT2  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexx2 - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, 2 * indexx2 - 5, 1) + "\nTotal  " + Encoding.ASCII.GetString(readbuffer, 2 * indexx2 - 4, indexx2 - 6) + " kVarh\r");
							}
						}
						break;
					}
					case 8:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readone[7] + "\rT1  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "T2  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexx2 - 6) + " kVarh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.returnDataBox.AppendText(this.readone[7] + "\rT1  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\nT2  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexx2 - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, 2 * indexx2 - 5, 1) + "\nTotal  " + Encoding.ASCII.GetString(readbuffer, 2 * indexx2 - 4, indexx2 - 6) + " kVarh\r");
							}
						}
						break;
					}
					case 9:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readone[8] + "\rT1 L1  " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\rT2 L1  " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1) + "\rT1 L1  " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2, 1) + "\rT2 L1  " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6) + " kVarh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.strtemp = string.Concat(new string[]
								{
									"T1 L1  ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx2, 1),
									"\rT2 L1  ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1),
									"\rT1 L1  ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2, 1),
									"\rT2 L1  ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6),
									" kVarh\r"
								});
								mainForm.readOnceCode = 999;
								flowNo = 8;
								this.step4();
							}
						}
						break;
					}
					case 999:
						this.returnDataBox.AppendText(this.readone[8] + "\rTotal L1 :  " + Encoding.ASCII.GetString(readbuffer, 6, 10) + " kVarh\r");
						this.returnDataBox.AppendText(this.strtemp);
						break;
					case 10:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readone[9] + "\rT1 L2  " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\rT2 L2  " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1) + "\rT1 L2  " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2, 1) + "\rT2 L2  " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6) + " kVarh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.strtemp = string.Concat(new string[]
								{
									"T1 L2  ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx2, 1),
									"\rT2 L2  ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1),
									"\rT1 L2  ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2, 1),
									"\rT2 L2  ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6),
									" kVarh\r"
								});
								mainForm.readOnceCode = 101010;
								flowNo = 8;
								this.step4();
							}
						}
						break;
					}
					case 101010:
						this.returnDataBox.AppendText(this.readone[9] + "\rTotal L2 :  " + Encoding.ASCII.GetString(readbuffer, 6, 10) + " kVarh\r");
						this.returnDataBox.AppendText(this.strtemp);
						break;
					case 11:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							this.returnDataBox.AppendText(this.readone[10] + "\rT1 L3  " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\rT2 L3  " + this.zhuBack[52] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1) + "\rT1 L3  " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2, 1) + "\rT2 L3  " + this.zhuBack[53] + ":  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6) + " kVarh\r");
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.strtemp = string.Concat(new string[]
								{
									"T1 L3  ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx2, 1),
									"\rT2 L3  ",
									this.zhuBack[52],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1),
									"\rT1 L3  ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2),
									" kVarh",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2, 1),
									"\rT2 L3  ",
									this.zhuBack[53],
									":  ",
									Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6),
									" kVarh\r"
								});
								mainForm.readOnceCode = 111111;
								flowNo = 8;
								this.step4();
							}
						}
						break;
					}
					case 111111:
						this.returnDataBox.AppendText(this.readone[10] + "\rTotal L3 :  " + Encoding.ASCII.GetString(readbuffer, 6, 10) + " kVarh\r");
						this.returnDataBox.AppendText(this.strtemp);
						break;
					case 12:
						this.returnDataBox.AppendText(this.readone[11] + "\r" + this.readone[11] + "  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2, 1) + "\rT1  " + this.readone[11] + " " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2) + " kVarh" + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2, 1) + "\rT2  " + this.readone[11] + " " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexx2 - 6) + " kVarh\r");
						break;
					case 13:
						this.returnDataBox.AppendText(this.readone[12] + "\rL1:  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " V\rL2:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2) + " V\rL3:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexx2 - 6) + " V\r");
						break;
					case 14:
						this.returnDataBox.AppendText(this.readone[13] + "\rL1:  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " A\rL2:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2) + " A\rL3:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexx2 - 6) + " A\r");
						break;
					case 15:
						// Power readings take their heading from readone but the first value's
						// label from readmore[5], as in flow 4.
						this.returnDataBox.AppendText(this.readone[14] + "\r" + this.readmore[5] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kW\rL1:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2) + " kW\rL2:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2) + " kW\rL3:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6) + " kW\r");
						break;
					case 36:
						this.returnDataBox.AppendText("Total/L1/L2/L3Reactive power\r" + this.readmore[5] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kvar\rL1:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2) + " kvar\rL2:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2) + " kvar\rL3:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6) + " kvar\r");
						break;
					case 16:
						this.returnDataBox.AppendText(this.readone[15] + "\r" + this.readmore[5] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + " kVA\rL1:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexy2) + " kVA\rL2:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexz2) + " kVA\rL3:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6) + " kVA\r");
						break;
					case 17:
					{
						int chver = this.ChVer();
						if (chver == 1)
						{
							// The same fixed-offset integer and fraction split as flow 4's code
							// 17; it fits the first field only when indexx2 is 11.
							this.returnDataBox.AppendText(string.Concat(new object[]
							{
								this.readone[16],
								"\r",
								this.readmore[5],
								":  ",
								int.Parse(Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 9)),
								".",
								Encoding.ASCII.GetString(readbuffer, indexx2 - 2, indexx2 - 9),
								"\rL1:  ",
								int.Parse(Encoding.ASCII.GetString(readbuffer, indexx2 + 1, 2)),
								".",
								Encoding.ASCII.GetString(readbuffer, indexx2 + 4, 2),
								"\rL2:  ",
								int.Parse(Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, 2)),
								".",
								Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 4, 2),
								"\rL3:  ",
								int.Parse(Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, 2)),
								".",
								Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 4, 2),
								"\r"
							}));
						}
						else
						{
							if (chver >= 2 && chver <= 10)
							{
								this.returnDataBox.AppendText(this.readone[16] + "\r" + this.readmore[5] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, indexx2 - 6) + "\rL1:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1, indexx2 - 6) + "\rL2:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1, indexx2 - 6) + "\rL3:  " + Encoding.ASCII.GetString(readbuffer, indexx2 + 1 + indexy2 + 1 + indexz2 + 1, indexx2 - 6));
							}
						}
						break;
					}
					case 18:
						// Codes 18, 19, 20, 21 and 23 in this table assign returnDataBox.Text and
						// so replace earlier output; the other codes append.
						this.returnDataBox.Text = this.readone[17] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 5) + " Hz";
						break;
					case 19:
						// CBflag marks a read done before changing this setting. Code 10 blocks
						// the change. Any other code rearms timerOut with timerNo 0, locks the buttons
						// and starts the write sequence at flow 9.
						if (this.CBflag)
						{
							// CBflag is cleared before the value is tested, so the next code 19
							// reply is shown rather than acting again.
							this.CBflag = false;
							if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 10)
							{
								MessageBox.Show("This meter was set to code 10 and cannot be changed to another code setting");
							}
							else
							{
								// timeCount is zeroed along with the timer restart, so timing for
								// the write starts fresh. flowNo 9 routes the reply to step001's
								// request into the pattern check below.
								mainForm.timerNo = 0;
								this.timeCount = 0;
								this.timerOut.Start();
								this.Ctrl_Btn(false);
								flowNo = 9;
								this.step001();
							}
						}
						else
						{
							// Without CBflag the code is only displayed, replacing the box text;
							// the value-to-label mapping matches flow 4's code 19.
							if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 1)
							{
								this.returnDataBox.Text = this.readone[18] + ":  \r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[17];
							}
							else
							{
								if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 4)
								{
									this.returnDataBox.Text = this.readone[18] + ":  \r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[18];
								}
								else
								{
									if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 5)
									{
										this.returnDataBox.Text = this.readone[18] + ":  \r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[19];
									}
									else
									{
										if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 6)
										{
											this.returnDataBox.Text = this.readone[18] + ":  \r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[20];
										}
										else
										{
											if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 9)
											{
												this.returnDataBox.Text = this.readone[18] + ":  \r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[21] + "(register and LED not cummulated )";
											}
											else
											{
												if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 10)
												{
													this.returnDataBox.Text = this.readone[18] + ":  \r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[21] + "(register and LED cummulated by actual flow calculation)";
												}
												else
												{
													if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)) == 11)
													{
														this.returnDataBox.Text = this.readone[18] + ":  \r" + Encoding.ASCII.GetString(readbuffer, 6, 2) + "       " + this.zhuBack[21] + "(not cummulated, LED flashes cummulated)";
													}
												}
											}
										}
									}
								}
							}
						}
						break;
					case 20:
						this.returnDataBox.Text = this.readone[19] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 9) + " imp/kWh";
						break;
					case 21:
						// The same ChVer split as flow 4's code 21, labelled with readone[21].
						if (this.ChVer() < 9)
						{
							this.returnDataBox.Text = string.Concat(new object[]
							{
								this.readone[21],
								":  ",
								int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 4)),
								":5"
							});
						}
						else
						{
							this.returnDataBox.Text = this.readone[21] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 6);
						}
						break;
					case 22:
						// With Raddr 0 the eight characters are only shown. Otherwise they are
						// stored upper-cased in ChSum and looked up in Vers, and the result goes
						// to ver_lb rather than the data box.
						if (mainForm.Raddr == 0)
						{
							this.returnDataBox.AppendText(this.readone[22] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 8) + "\r");
						}
						else
						{
							string software = "";
							mainForm.ChSum = Encoding.ASCII.GetString(readbuffer, 6, 8).ToUpper();
							int txt_i = 0;
							// Each Vers entry is split on colons. The piece after the first colon
							// must equal ChSum exactly, and string equality is case-sensitive. The
							// first match sets _mVer to the piece before the colon. Example: an
							// entry V1:ABCD1234 and reply text abcd1234 give ChSum ABCD1234, a
							// match, and the label V1:ABCD1234. An entry with no colon makes
							// strSplit[1] throw IndexOutOfRangeException.
							foreach (object Ver in this.Vers)
							{
								string[] strSplit = Ver.ToString().Split(new char[]
								{
									':'
								});
								if (mainForm.ChSum == strSplit[1])
								{
									mainForm._mVer = strSplit[0];
									software = mainForm._mVer + ":" + mainForm.ChSum;
									break;
								}
								txt_i++;
							}
							// With no match the label falls back to the literal other version, and
							// _mVer keeps whatever value it held before.
							if (software == "")
							{
								software = "other version";
							}
							// shibie_1P4P runs after _mVer has been updated and before the version
							// label is set.
							this.shibie_1P4P();
							this.ver_lb.Text = software;
						}
						break;
					case 23:
						this.returnDataBox.Text = string.Concat(new object[]
						{
							this.readone[23],
							":  \r",
							"     ",
							int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 2)),
							" s"
						});
						break;
					case 24:
						// The same flag loop as flow 4's code 24, but no heading line is appended
						// first.
						for (int i2 = 0; i2 < readbuffer.Length - 9; i2++)
						{
							this.returnDataBox.AppendText(string.Concat(new object[]
							{
								this.zhuBack[54],
								":  ",
								i2 + 1,
								"  ",
								this.flag(int.Parse(Encoding.ASCII.GetString(readbuffer, 6 + i2, 1))),
								"\r"
							}));
						}
						break;
					case 25:
						if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 1)
						{
							this.returnDataBox.AppendText(this.readone[25] + ":  9600");
						}
						else
						{
							if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 2)
							{
								this.returnDataBox.AppendText(this.readone[25] + ":  4800");
							}
							else
							{
								if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 3)
								{
									this.returnDataBox.AppendText(this.readone[25] + ":  2400");
								}
								else
								{
									if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 4)
									{
										this.returnDataBox.AppendText(this.readone[25] + ":  1200");
									}
									else
									{
										if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 5)
										{
											this.returnDataBox.AppendText(this.readone[25] + ":  600");
										}
										else
										{
											if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 6)
											{
												this.returnDataBox.AppendText(this.readone[25] + ":  300");
											}
										}
									}
								}
							}
						}
						break;
					case 26:
						this.returnDataBox.AppendText(this.readone[26] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 3));
						break;
					case 27:
						this.returnDataBox.AppendText(this.readone[27] + ":  \r");
						if (int.Parse(Encoding.ASCII.GetString(readbuffer, 6, 1)) == 1)
						{
							this.returnDataBox.AppendText(this.zhuBack[22] + " " + this.zhuBack[24] + "\r");
						}
						else
						{
							this.returnDataBox.AppendText(this.zhuBack[22] + " " + this.zhuBack[25] + "\r");
						}
						if (int.Parse(Encoding.ASCII.GetString(readbuffer, 7, 1)) == 1)
						{
							this.returnDataBox.AppendText(this.zhuBack[23] + " " + this.zhuBack[24] + "\r");
						}
						else
						{
							this.returnDataBox.AppendText(this.zhuBack[23] + " " + this.zhuBack[25] + "\r");
						}
						if (int.Parse(Encoding.ASCII.GetString(readbuffer, 8, 1)) == 1)
						{
							this.returnDataBox.AppendText(this.zhuBack[26] + " " + this.zhuBack[29] + "\r");
						}
						else
						{
							this.returnDataBox.AppendText(this.zhuBack[26] + " " + this.zhuBack[30] + "\r");
						}
						if (int.Parse(Encoding.ASCII.GetString(readbuffer, 9, 1)) == 1)
						{
							this.returnDataBox.AppendText(this.zhuBack[27] + " " + this.zhuBack[29] + "\r");
						}
						else
						{
							this.returnDataBox.AppendText(this.zhuBack[27] + " " + this.zhuBack[30] + "\r");
						}
						if (int.Parse(Encoding.ASCII.GetString(readbuffer, 10, 1)) == 1)
						{
							this.returnDataBox.AppendText(this.zhuBack[28] + " " + this.zhuBack[29] + "\r");
						}
						else
						{
							this.returnDataBox.AppendText(this.zhuBack[28] + " " + this.zhuBack[30] + "\r");
						}
						break;
					case 28:
						this.returnDataBox.AppendText(this.readone[28] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 9) + " kWh");
						break;
					case 32:
						// In this table 32 is the quadrant reading and 33 the power-down count.
						this.returnDataBox.AppendText(string.Concat(new string[]
						{
							"Quadrant: Total: ",
							Encoding.ASCII.GetString(readbuffer, 6, 1),
							", L1: ",
							Encoding.ASCII.GetString(readbuffer, 7, 1),
							", L2: ",
							Encoding.ASCII.GetString(readbuffer, 8, 1),
							", L3: ",
							Encoding.ASCII.GetString(readbuffer, 9, 1),
							"\n"
						}));
						break;
					case 34:
						this.returnDataBox.AppendText("Set Tariff: T" + Encoding.ASCII.GetString(readbuffer, 6, 1) + "\n");
						break;
					case 33:
						this.returnDataBox.AppendText("Powerdown Count: " + Encoding.ASCII.GetString(readbuffer, 6, 4) + "\n");
						break;
					case 35:
						this.returnDataBox.AppendText("LCD Password: " + Encoding.ASCII.GetString(readbuffer, 6, 4) + "\n");
						break;
					case 29:
						// With Raddr 0 the eight characters are only shown. Otherwise they fill
						// address_edt in green and the sequence chains to code 22 in this same
						// flow, so reading the address also triggers the ChSum lookup above.
						if (mainForm.Raddr == 0)
						{
							this.returnDataBox.AppendText(this.readone[29] + ":  " + Encoding.ASCII.GetString(readbuffer, 6, 8));
						}
						else
						{
							this.address_edt.ForeColor = Color.Green;
							this.address_edt.Text = Encoding.ASCII.GetString(readbuffer, 6, 8);
							mainForm.readOnceCode = 22;
							flowNo = 8;
							this.step4();
						}
						break;
					case 30:
					{
						// The 1, 2 and 3 mapping of flow 4's code 30, labelled with readone[30].
						string digit = Encoding.ASCII.GetString(readbuffer, 6, 1);
						if (digit == "1")
						{
							this.returnDataBox.AppendText(this.readone[30] + ": " + this.zhuBack[55] + "\r");
						}
						else
						{
							if (digit == "2")
							{
								this.returnDataBox.AppendText(this.readone[30] + ": " + this.zhuBack[56] + "\r");
							}
							else
							{
								if (digit == "3")
								{
									this.returnDataBox.AppendText(this.readone[30] + ": Odd\r");
								}
							}
						}
						break;
					}
					case 31:
					{
						// The 0, 1 and 2 mapping of flow 4's code 29, labelled with readone[20].
						string digit = Encoding.ASCII.GetString(readbuffer, 6, 1);
						if (digit == "0")
						{
							this.returnDataBox.AppendText(this.readone[20] + ": " + this.zhuBack[32] + "\r");
						}
						else
						{
							if (digit == "1")
							{
								this.returnDataBox.AppendText(this.readone[20] + ": " + this.zhuBack[33] + "\r");
							}
							else
							{
								if (digit == "2")
								{
									this.returnDataBox.AppendText(this.readone[20] + ": " + this.zhuBack[34] + "\r");
								}
							}
						}
						break;
					}
					}
				}
				else
				{
					// A checksum failure shows zhuBack[35] for any code, and readOnceCode is left
					// unchanged.
					MessageBox.Show(this.zhuBack[35]);
				}
				break;
			}
			// Flow 9 is the pattern check of the write sequence that the code 19 path enters. It
			// accepts the same six patterns and the same refusal as flow 1, but never touches isV.
			// Success moves to flow 10 through step002.
			case 9:
			{
				byte[] b_AS3 = new byte[]
				{
					47,
					65,
					83,
					13,
					10
				};
				byte[] b_AD3 = new byte[]
				{
					47,
					65,
					68,
					13,
					10
				};
				byte[] b_AB3 = new byte[]
				{
					47,
					65,
					66,
					13,
					10
				};
				byte[] b_BS3 = new byte[]
				{
					47,
					66,
					83,
					13,
					10
				};
				byte[] b_BD3 = new byte[]
				{
					47,
					66,
					68,
					13,
					10
				};
				byte[] b_BB3 = new byte[]
				{
					47,
					66,
					66,
					13,
					10
				};
				byte[] b_err4P3 = new byte[]
				{
					47,
					49,
					80,
					13,
					10
				};
				if (byteEquals(b_AS3, readbuffer) || byteEquals(b_AD3, readbuffer) || byteEquals(b_AB3, readbuffer) || byteEquals(b_BS3, readbuffer) || byteEquals(b_BD3, readbuffer) || byteEquals(b_BB3, readbuffer))
				{
					if (mainForm.Raddr == 1)
					{
						// Same TypeStr and s2t mapping as flow 1, gated on Raddr 1; isV keeps its
						// current value.
						if (byteEquals(b_AS3, readbuffer))
						{
							this.type_lb.Text = this.TypeStr[0];
							mainForm.s2t = 1;
						}
						else
						{
							if (byteEquals(b_AD3, readbuffer))
							{
								this.type_lb.Text = this.TypeStr[2];
								mainForm.s2t = 2;
							}
							else
							{
								if (byteEquals(b_AB3, readbuffer))
								{
									this.type_lb.Text = this.TypeStr[1];
									mainForm.s2t = 2;
								}
								else
								{
									if (byteEquals(b_BS3, readbuffer))
									{
										this.type_lb.Text = this.TypeStr[3];
										mainForm.s2t = 3;
									}
									else
									{
										if (byteEquals(b_BD3, readbuffer))
										{
											this.type_lb.Text = this.TypeStr[5];
											mainForm.s2t = 0;
										}
										else
										{
											if (byteEquals(b_BB3, readbuffer))
											{
												this.type_lb.Text = this.TypeStr[4];
												mainForm.s2t = 0;
											}
										}
									}
								}
							}
						}
					}
					this._4P_rbtn.Checked = true;
					flowNo = 10;
					this.step002();
				}
				else
				{
					// A refusal or unknown reply ends the write before anything has been sent for
					// it.
					if (byteEquals(b_err4P3, readbuffer))
					{
						this.Ctrl_Btn(true);
						flowNo = 0;
						if (mainForm.timerNo == 0)
						{
							this.timerOut.Stop();
						}
						else
						{
							if (mainForm.timerNo == 1)
							{
								this.timer1.Stop();
							}
						}
						MessageBox.Show(this.zhuBack[14]);
					}
					else
					{
						this.Ctrl_Btn(true);
						flowNo = 0;
						if (mainForm.timerNo == 0)
						{
							this.timerOut.Stop();
						}
						else
						{
							if (mainForm.timerNo == 1)
							{
								this.timer1.Stop();
							}
						}
						MessageBox.Show(this.zhuBack[15]);
					}
				}
				break;
			}
			// The checksum test of flows 2 and 6; success moves to flow 11 through step003.
			case 10:
				if (this.XOR(readbuffer, readbuffer.Length - 1) == readbuffer[readbuffer.Length - 1])
				{
					flowNo = 11;
					this.step003();
				}
				else
				{
					this.Ctrl_Btn(true);
					flowNo = 0;
					if (mainForm.timerNo == 0)
					{
						this.timerOut.Stop();
					}
					else
					{
						if (mainForm.timerNo == 1)
						{
							this.timer1.Stop();
						}
					}
					MessageBox.Show(this.zhuBack[16]);
				}
				break;
			case 11:
				// Write answers are a single byte: success requires exactly one byte with value 6.
				// Any other reply, including a longer frame, ends the sequence with zhuBack[36].
				if (readbuffer.Length == 1 && readbuffer[0] == 6)
				{
					// With saveall set, the oldest queued write string is removed and sent through
					// step004(string), and flow 13 handles the rest. ww_cmd must hold at least one
					// entry here, or indexing it throws ArgumentOutOfRangeException.
					if (this.saveall)
					{
						string tempstrss = this.ww_cmd[0];
						this.ww_cmd.RemoveAt(0);
						flowNo = 13;
						this.step004(tempstrss);
					}
					else
					{
						// Without saveall, step004() sends one write and flow 12 waits for its
						// answer.
						flowNo = 12;
						this.step004();
					}
				}
				else
				{
					this.Ctrl_Btn(true);
					flowNo = 0;
					if (mainForm.timerNo == 0)
					{
						this.timerOut.Stop();
					}
					else
					{
						if (mainForm.timerNo == 1)
						{
							this.timer1.Stop();
						}
					}
					MessageBox.Show(this.zhuBack[36]);
				}
				break;
			// Flow 12 ends the single write either way: a one-byte 6 shows zhuBack[37], and any
			// other reply shows zhuBack[38].
			case 12:
				if (readbuffer.Length == 1 && readbuffer[0] == 6)
				{
					this.Ctrl_Btn(true);
					flowNo = 0;
					if (mainForm.timerNo == 0)
					{
						this.timerOut.Stop();
					}
					else
					{
						if (mainForm.timerNo == 1)
						{
							this.timer1.Stop();
						}
					}
					MessageBox.Show(this.zhuBack[37]);
				}
				else
				{
					this.Ctrl_Btn(true);
					flowNo = 0;
					if (mainForm.timerNo == 0)
					{
						this.timerOut.Stop();
					}
					else
					{
						if (mainForm.timerNo == 1)
						{
							this.timer1.Stop();
						}
					}
					MessageBox.Show(this.zhuBack[38]);
				}
				break;
			// Flow 13 sends the queued write strings one per acknowledgement and stays in flow 13
			// while entries remain. With three entries, flow 11 sends the first, and the next
			// three acknowledgements send the second, send the third, and then find the list empty
			// and show zhuBack[37].
			case 13:
				if (readbuffer.Length == 1 && readbuffer[0] == 6)
				{
					if (this.ww_cmd.Count > 0)
					{
						string tempstrss2 = this.ww_cmd[0];
						this.ww_cmd.RemoveAt(0);
						flowNo = 13;
						this.step004(tempstrss2);
					}
					else
					{
						this.Ctrl_Btn(true);
						flowNo = 0;
						if (mainForm.timerNo == 0)
						{
							this.timerOut.Stop();
						}
						else
						{
							if (mainForm.timerNo == 1)
							{
								this.timer1.Stop();
							}
						}
						MessageBox.Show(this.zhuBack[37]);
					}
				}
				else
				{
					// A reply other than a one-byte 6 stops the batch with zhuBack[38], and any
					// unsent strings remain in ww_cmd for whatever runs next.
					this.Ctrl_Btn(true);
					flowNo = 0;
					if (mainForm.timerNo == 0)
					{
						this.timerOut.Stop();
					}
					else
					{
						if (mainForm.timerNo == 1)
						{
							this.timer1.Stop();
						}
					}
					MessageBox.Show(this.zhuBack[38]);
				}
				break;
			}
		}
	}
}
