#ifndef _TYPE_H
#define _TYPE_H

typedef	byte	uint8_t;
typedef	word	uint16_t;
typedef	eword	uint24_t;

//开关
#define	_DISABLE			0
#define	_ENABLE				1
//转向
#define	_CW					0
#define	_CCW				1
#define	_BIDIRECT			2
//系统频率
#define	_4MHZ				4
#define	_8MHZ				8
//速度控制模式
#define	_OPENLOOP			0
#define	_CLOSELOOP			1
//PWM驱动方式与极性
#define	_HIGH_SIDE_PWM		0
#define	_LOW_SIDE_PWM		1
#define	_BUFFERED			0
#define	_INVERTED			1
//反电动势检测方式
#define	_PWM_OFF_DECT		0
#define	_PWM_ON_DECT		1
//反电动势检测去抖动
#define	ZCP_Dis				0
#define	ZCP_1us				1
#define	ZCP_2us				2
#define	ZCP_4us				3
#define	ZCP_8us				4
#define	ZCP_16us			5
//限流去抖动
#define	LC_Dis				0
#define	LC_1us				1
#define	LC_2us				2
#define	LC_4us				3
#define	LC_8us				4

#endif
