/*
 * Walks the directory's listing pages in the embedded browser and collects up to
 * Session.TargetLimit companies into Session.Targets. Each pass of the loop first logs in if a
 * login button is found, then reads a name and link from each listing item and a location matched
 * by position. It adds a LeadTarget unless one with the same ExtId is already held, then clicks
 * the link numbered one past the current page and waits a random number of seconds. The loop ends
 * on a failed login, a missing container, pager or next link, a page with no items, or once the
 * limit is met.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Sunny.UI;
using WebView2.DevTools.Dom;

namespace Obsalin
{
	public partial class FrmIndonetworkCoId : FrmWithCallBack
	{
		private async Task IndonetworkScrape()
		{
			// step records how far the current pass got, so the catch at the end can report where
			// an exception struck; it is set back to 1 at the top of each pass.
			int step = 0;
			DataList data = new DataList();
			try
			{
				while (true)
				{
					step = 1;
					// FindElementSafe gives null rather than throwing when nothing matches, so a
					// page without the login button goes straight on to the listing.
					HtmlElement loginButton = await WebView2Helper.FindElementSafe(this.Driver, Module1.SERT("", 1966087305), true);
					if (loginButton != null)
					{
						step = 5;
						await loginButton.ClickAsync(null);
						// When login fails the scrape is stopped, and Continue is shown only if
						// some targets were already collected.
						if (!await this.AutoLogin())
						{
							this.StopScrape();
							if (this.Session.Targets.Count > 0)
							{
								this.BtnContinue.Visible = true;
							}
							this.AddLog(BaseConfig<UiTextConfig>.Current.PleaseLogin, Module1.SERT("껺껝껕껜", 96251571), true);
							this.ShowWarningDialog(BaseConfig<UiTextConfig>.Current.PleaseLogin, true);
							break;
						}
					}

					step = 2;
					HtmlElement container = await this.Driver.WaitForXPathAsync(Module1.SERT("", 1606704952), null);
					if (container == null)
					{
						this.AddLog(Module1.SERT("", 460880760), Module1.SERT("", 1071126264), true);
						this.StopScrape();
						break;
					}

					step = 3;
					HtmlElement[] items = await container.XPathAsync(Module1.SERT("", 962691032));
					if (items.Length == 0)
					{
						this.AddLog(Module1.SERT("", 2015334126), Module1.SERT("뺚뺽뺵뺼", 1480965843), true);
						this.StopScrape();
						break;
					}

					int locationIndex = 0;
					step = 4;
					foreach (HtmlElement item in items)
					{
						// Once the limit is met the remaining items of the page are skipped, and
						// the check at step 11 then ends the loop.
						if (this.Session.Targets.Count < this.Session.TargetLimit)
						{
							await item.EvaluateFunctionAsync(Module1.SERT("", 1915049004), Array.Empty<object>());
							step = 5;
							HtmlElement[] fields = await item.XPathAsync(Module1.SERT("", 1190870078));
							if (fields.Length > 0)
							{
								data.Name = await fields[0].EvaluateFunctionAsync<string>(Module1.SERT("", 501642981), new object[]
								{
									fields[0]
								});
								data.Url = await fields[0].EvaluateFunctionAsync<string>(Module1.SERT("", 1865722574), new object[]
								{
									fields[0]
								});
							}

							step = 6;
							// Locations are queried across the whole page for every item and
							// matched by position: the first item handled takes locations[0], the
							// second locations[1], and so on while they last.
							Element[] locations = await this.Driver.XPathAsync(Module1.SERT("ꯥꯥꮮꮣꮼꮑꮩꮥꮤꮾꮫꮣꮤꮹꯢꮊꮩꮦꮫꮹꮹꯦꯪ꯭ꮦꮥꮩꮫꮾꮣꮥꮤ꯭ꯣꮗꯥꮹꮧꮫꮦꮦ", 334998474));
							if (locationIndex < locations.Length)
							{
								data.Location = await locations[locationIndex].EvaluateFunctionAsync<string>(Module1.SERT("", 78930640), new object[]
								{
									locations[locationIndex]
								});
								locationIndex++;
							}

							step = 7;
							if (!string.IsNullOrEmpty(data.Name))
							{
								TargetFilter filter = new TargetFilter();
								step = 8;
								// ExtId is the last piece of the URL after splitting on the
								// separator; a URL without the separator gives the whole URL as
								// ExtId.
								filter.ExtId = data.Url.Split(Module1.SERT("泊", 1628204263), StringSplitOptions.None).Last();
								// A target whose ExtId is already held is not added again, so a
								// company that appears twice is kept once.
								if (this.Session.Targets.Where(filter.Matches).Count() == 0)
								{
									this.Session.Targets.Add(new LeadTarget(filter.ExtId, data.Name, data.Url, this.ToolCode, this.Session.SearchKeyword));
								}
							}
						}
					}

					step = 9;
					if (this.Session.IsDebug)
					{
						this.AddLog(string.Format(Module1.SERT("", 1517707068), this.Session.Page, items.Length, this.Session.Targets.Count), Module1.SERT("徧往很征", 2116181998), true);
					}

					step = 10;
					HtmlElement pager = await this.Driver.WaitForXPathAsync(Module1.SERT("", 1887399943), null);
					if (pager == null)
					{
						this.AddLog(BaseConfig<UiTextConfig>.Current.LinkNextPageNotFound, Module1.SERT("蒁蒦蒮蒧", 1703511240), true);
						break;
					}

					step = 11;
					// Because this check comes after the pager lookup, a last page without a pager
					// logs that message even when the limit was met.
					if (this.Session.Targets.Count >= this.Session.TargetLimit)
					{
						break;
					}

					step = 12;
					HtmlElement[] currentPages = await pager.XPathAsync(Module1.SERT("", 268552454));
					if (currentPages.Length == 0)
					{
						break;
					}

					step = 13;
					string pageText = await currentPages[0].EvaluateFunctionAsync<string>(Module1.SERT("", 67157035), new object[]
					{
						currentPages[0]
					});
					step = 14;
					// A current page reading "3" leads to a search for the link labelled "4"; text
					// that is not a whole number makes int.Parse throw, which ends the run through
					// the catch.
					pageText = (int.Parse(pageText) + 1).ToString();

					step = 15;
					HtmlElement[] nextLinks = await pager.XPathAsync(Module1.SERT("⦴⦵⧶⧳⦵⧻⧁⧮⧿⧢⧮⦲⦳⦧⦽", 1559243162) + pageText + Module1.SERT("鎾鏄", 797545369));
					if (nextLinks.Length == 0)
					{
						this.AddLog(BaseConfig<UiTextConfig>.Current.LimitResults, Module1.SERT("茘茿茷茾", 2025882449), true);
						break;
					}

					step = 16;
					await nextLinks[0].EvaluateFunctionAsync(Module1.SERT("", 1960790529), Array.Empty<object>());
					// The settings range is in seconds and is multiplied by 1000 for Task.Delay's
					// milliseconds.
					await Task.Delay(new RandomGenerator().RandomNumber(this.Session.Cfg.IntervalNextPageMin, this.Session.Cfg.IntervalNextPageMax) * 1000);
					await nextLinks[0].EvaluateFunctionAsync(Module1.SERT("ኲዷዪዩዷኲዹኴኻኾኴኼዿዾ", 1818825431), Array.Empty<object>());
				}
			}
			catch (Exception ex)
			{
				// An exception at any step ends the whole loop, not just the page, and the step
				// reached and the exception message are passed to the log.
				this.AddLog(string.Format(Module1.SERT("", 1754452810), step, ex.Message), Module1.SERT("⽷⽀⽀⽝⽀", 1062809394), true);
			}
		}
	}
}
