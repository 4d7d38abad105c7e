/*
 * Random jumps: GRND calls NextLabel with one argument picked uniformly, because the integer
 * Random.Range excludes Count. GPERND picks a label by weight, with argument[0] as the draw range.
 */
using UnityEngine;
namespace Qualalin.Adv2{
public class Adv2CmdGRND:Adv2CmdBase{
	public override void Run(){
		int idx=Random.Range(0,msg.argument.Count);
		engine.Command.NextLabel(msg.argument[idx]);
	}
}
public class Adv2CmdGPERND:Adv2CmdBase{
	public override void Run(){
		int argc=msg.argument.Count;
		int tmp;
		// The weights follow argument[0] as (weight, label) pairs and are summed as they go. For
		// "10","3","A","7","B" the sums are 3 and 10, so a draw from 0 to 9 below 3 picks A and
		// any other draw picks B. A draw at or above the last sum jumps nowhere.
		int[] wr=new int[((argc-1)/2)];
		int wrc=wr.Length;
		int.TryParse( msg.argument[0] , out tmp );
		for(int i=0;i<wrc;i++){
			if( int.TryParse( msg.argument[(i*2)+1] , out wr[i] ) ){
				if(i>0){
					wr[i]+=wr[i-1];
				}
			}
		}
		int idx=-1;
		int rnd=Random.Range(0,tmp);
		for(int i=0;i<wrc;i++){
			if(rnd<wr[i]){
				idx=(((i)*2)+2);
				break;
			}
		}
		if(0<idx && idx<argc){
			engine.Command.NextLabel( msg.argument[idx] );
		}
	}
}
}
